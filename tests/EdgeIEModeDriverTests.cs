using DorbeFen;
using Xunit;

namespace Tests
{
    public class EdgeIEModeDriverTests : IClassFixture<EdgeIEModeBrowser>
    {
        private readonly IEvbefenRoboEdgeIEModeDriver driver;

        public EdgeIEModeDriverTests(EdgeIEModeBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Assert.True(driver.Navigate(EdgeIEModeBrowser.Page("page.html")));
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }
    }
}
