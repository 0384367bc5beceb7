using DorbeFen;
using Example;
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
            Assert.True(driver.Navigate(ChromiumEdgeBrowser.Page("page.html")));
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }

        [Fact]
        public void CallsReachTheChromiumDriverWithItsPath()
        {
            Assert.Equal("RoboTest", Host.Script(driver.ExecuteJavascript, "return navigator.userAgent"));
            Assert.Equal(ChromiumEdgeBrowser.Page("page.html"), driver.GetURL());

            driver.SetStruct();
            Assert.Equal("/html/body/input[1]", Host.Element(p => driver.FindElement("1", "edit", p)).XPath);
            driver.SetUseID();
            Assert.Equal("//*[@id=\"frame\"]$FRAME$//*[@id=\"inner\"]", Host.Element(p => driver.FindElementFromPoint(305, 145, p)).XPath);

            Assert.True(driver.ElementMenu("//button") && driver.Click("//button"));
            Assert.True(driver.SetFocus("//input[@id='edit']") && driver.GetFocus("//input[@id='edit']"));
            Assert.True(driver.EditSetValue("//input[@id='edit']", "new"));
            Assert.Equal("new", driver.EditGetValue("//input[@id='edit']"));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", true) && driver.CheckboxGetValue("//input[@id='check']"));
            Assert.Equal("Red\tGreen\tBlue\tDark　Blue", driver.GetSelectCollection("//select"));
            Assert.True(driver.ListSetValueByValue("//select", "Blue"));
            Assert.Equal("Blue", driver.ListGetSelectedValue("//select"));
            Assert.True(driver.ListSetValueByIndex("//select", 1));
            Assert.Equal(1, driver.ListGetSelectedIndex("//select"));

            Assert.Equal(new[] { 200, 150 }, new[] { driver.ElementGetScrollWidth("//div[@id='box']"), driver.ElementGetScrollHeight("//div[@id='box']") });
            Assert.True(driver.ElementSetScrollLeft("//div[@id='box']", 30) && driver.ElementSetScrollTop("//div[@id='box']", 40));
            Assert.Equal(new[] { 30, 40 }, new[] { driver.ElementGetScrollLeft("//div[@id='box']"), driver.ElementGetScrollTop("//div[@id='box']") });
            Assert.Equal("", Host.Script(driver.ExecuteJavascript, "window.scrollTo(0, 2700)"));
            Assert.Equal(2700, Host.ScrollTop(driver.GetScrollPosition));
            Assert.True(driver.ElementIsDisplay("//div[@id='far']"));

            Assert.True(driver.SwitchFrame("//iframe"));
            Assert.True(driver.ExsistDelete("1", "inner"));
            driver.ReleaseFrame();
            Assert.False(driver.ExsistDelete("1", "inner"));
            Assert.False(driver.GetTableData("//table", Program.NewBuffer<TBrowserTableRectRecord>(), Program.NewBuffer<CellStatus>()));

            Assert.True(driver.TabOpen(ChromiumEdgeBrowser.Page("frame.html")));
            Assert.Equal("1", driver.GetCurrentTab());
            Assert.True(driver.TabClose() && driver.SwithTab("0"));
            Assert.Equal("0", driver.GetCurrentTab());
        }
    }

    /// <summary>
    /// The legacy Edge class's own jobs, through EvbefenRoboEdgeDriver with UseLegacyEdge.
    /// </summary>
    public class LegacyEdgeDriverTests : IClassFixture<LegacyEdgeBrowser>
    {
        private readonly IEvbefenRoboEdgeDriver driver;

        public LegacyEdgeDriverTests(LegacyEdgeBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
            Assert.True(driver.Navigate(LegacyEdgeBrowser.Page("page.html")));
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }

        [Fact]
        public void GetScrollPositionReadsTheScrollOfBody()
        {
            Assert.True(driver.Navigate(LegacyEdgeBrowser.Page("quirks.html")));
            Assert.Equal("", Host.Script(driver.ExecuteJavascript, "window.scrollTo(0, 500)"));
            Assert.Equal(500, Host.ScrollTop(driver.GetScrollPosition));
        }

        [Fact]
        public void ElementIsDisplayTellsAnElementInTheViewportFromOneOutOfIt()
        {
            Assert.True(driver.ElementIsDisplay("//input[@id='edit']"));
            Assert.False(driver.ElementIsDisplay("//div[@id='far']"));
        }

        [Fact]
        public void FindElementFromPointGoesIntoTheFrameAndGivesPageCoordinates()
        {
            Host.AssertInnerOfFrame(Host.Element(p => driver.FindElementFromPoint(305, 145, p)));
        }
    }
}
