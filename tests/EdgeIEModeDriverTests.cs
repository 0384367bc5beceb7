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
            Assert.True(driver.Navigate(EdgeIEModeBrowser.Page("page.html")));
        }

        private string Script(string script)
        {
            return Host.Script(driver.ExecuteJavascript, script);
        }

        [Fact]
        public void StartsAndReadsAnElement()
        {
            Host.AssertSecond(Host.Element(p => driver.XpathToElement("//p[2]", p)));
        }

        [Fact]
        public void FindElementTakesTheTextFromInnerText()
        {
            WebElement hidden = Host.Element(p => driver.FindElement("1", "hidden", p));
            Assert.Equal("hidden", hidden.Text);
            Assert.Equal("//*[@id=\"hidden\"]", hidden.XPath);
            Assert.Null(Host.Element(p => driver.FindElement("6", "hidden", p)).TagName);
        }

        [Fact]
        public void ClickAndCheckbox()
        {
            Assert.True(driver.Click("//button"));
            Assert.Equal("click", Script("return document.getElementById('button').textContent"));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", true));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", true));
            Assert.True(driver.CheckboxGetValue("//input[@id='check']"));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", false));
            Assert.False(driver.CheckboxGetValue("//input[@id='check']"));
        }

        [Fact]
        public void EditSetValueFiresNoChangeEvent()
        {
            Assert.True(driver.EditSetValue("//input[@id='edit']", "new"));
            Assert.Equal("new", driver.EditGetValue("//input[@id='edit']"));
            Assert.Equal("page", Script("return document.title"));
        }

        [Fact]
        public void ListSetValueFiresTheChangeEvent()
        {
            Assert.True(driver.ListSetValueByValue("//select", "Blue"));
            Assert.Equal("change 2", Script("return document.title"));
            Assert.True(driver.ListSetValueByIndex("//select", 1));
            Assert.Equal("change 1", Script("return document.title"));
            Assert.True(driver.ListSetValueByValue("//select", "Purple"));
            Assert.Equal("Green", driver.ListGetSelectedValue("//select"));
        }

        [Fact]
        public void FindElementFromPointGoesIntoTheFrameAndGivesPageCoordinates()
        {
            WebElement inner = Host.Element(p => driver.FindElementFromPoint(305, 145, p));
            Host.AssertInnerOfFrame(inner);
            Assert.Equal("inner", inner.Text);
        }

        [Fact]
        public void FindElementFromPointFailsOnTheBorderOfAFrame()
        {
            // Past the frame's own area no element inside it is hit, and the frame element can't
            // be read from inside the frame.
            Host.Element(p => driver.FindElementFromPoint(715, 215, p), false);
        }

        [Fact]
        public void GetScrollPositionReadsTheScrollOfTheDocument()
        {
            Script("window.scrollTo(0, 500)");
            Assert.Equal(500, Host.ScrollTop(driver.GetScrollPosition));
        }
    }
}
