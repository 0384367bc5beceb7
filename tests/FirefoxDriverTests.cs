using DorbeFen;
using Xunit;

namespace Tests
{
    public class FirefoxDriverTests : IClassFixture<FirefoxBrowser>
    {
        private readonly IEvbefenRoboFirefoxDriver driver;

        public FirefoxDriverTests(FirefoxBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Assert.True(driver.Navigate(FirefoxBrowser.Page("page.html")));
            Host.AssertSecond(Host.Element(p => driver.FindElement("5", "//p[2]", p)));
        }

        [Fact]
        public void FindElementFromPointTakesPageCoordinatesOnAScrolledPage()
        {
            Assert.True(driver.Navigate(FirefoxBrowser.Page("page.html") + "#far"));
            Assert.Equal(2800, Host.ScrollTop(driver.GetScrollPosition));
            WebElement far = Host.Element(p => driver.FindElementFromPoint(25, 2805, p));
            Assert.Equal("//*[@id=\"far\"]", far.XPath);
            Assert.Equal(new[] { 20, 2800 }, new[] { far.LocationX, far.LocationY });
        }
    }
}
