using DorbeFen;
using Xunit;

namespace Tests
{
    public class ChromiumEdgeDriverTests : IClassFixture<ChromiumEdgeBrowser>
    {
        private readonly IEvbefenRoboEdgeDriver driver;

        public ChromiumEdgeDriverTests(ChromiumEdgeBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Assert.True(driver.Navigate(ChromiumEdgeBrowser.Page("page.html")));
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }
    }

    public class LegacyEdgeDriverTests : IClassFixture<LegacyEdgeBrowser>
    {
        private readonly IEvbefenRoboEdgeDriver driver;

        public LegacyEdgeDriverTests(LegacyEdgeBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Assert.True(driver.Navigate(LegacyEdgeBrowser.Page("page.html")));
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }
    }
}
