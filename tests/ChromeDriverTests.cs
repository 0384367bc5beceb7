using DorbeFen;
using Xunit;

namespace Tests
{
    public class ChromeDriverTests : IClassFixture<ChromeBrowser>
    {
        private readonly IEvbefenRoboChromeDriver driver;

        public ChromeDriverTests(ChromeBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Assert.True(driver.Navigate(ChromeBrowser.Page("page.html")));
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }
    }
}
