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
    }
}
