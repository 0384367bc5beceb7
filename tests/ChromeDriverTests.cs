using System;
using System.Diagnostics;
using DorbeFen;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every job of EvbefenRoboWebDriver, through EvbefenRoboChromeDriver.
    /// </summary>
    public class ChromeDriverTests : IClassFixture<ChromeBrowser>
    {
        private readonly IEvbefenRoboChromeDriver driver;

        public ChromeDriverTests(ChromeBrowser browser)
        {
            Assert.True(browser.Started);
            driver = browser.Driver;
            Assert.True(driver.Navigate(ChromeBrowser.Page("page.html")));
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
        public void SetPathArgumentsReachTheBrowserAndGetURLGivesThePage()
        {
            Assert.Equal("RoboTest", Script("return navigator.userAgent"));
            Assert.Equal(ChromeBrowser.Page("page.html"), driver.GetURL());
        }

        [Theory]
        [InlineData("1", "edit")]
        [InlineData("2", "edit")]
        [InlineData("3", "input[type=text]")]
        [InlineData("4", "input")]
        [InlineData("5", "//input[1]")]
        public void FindElementFillsTheWebElementForEachSearchType(string searchType, string searchKey)
        {
            WebElement edit = Host.Element(p => driver.FindElement(searchType, searchKey, p));
            Assert.Equal("input", edit.TagName);
            Assert.Equal("text", edit.TypeStr);
            Assert.Equal("//*[@id=\"edit\"]", edit.XPath);
            Assert.Equal(new[] { 20, 200, 120, 20 }, new[] { edit.LocationX, edit.LocationY, edit.Width, edit.Height });
            Assert.True(edit.Enabled && edit.Displayed && !edit.Selected);
        }

        [Fact]
        public void FindElementWritesAnEmptyWebElementForAnUnknownTypeAndFailsOnAMissingElement()
        {
            WebElement empty = Host.Element(p => driver.FindElement("6", "edit", p));
            Assert.Null(empty.TagName);
            Assert.Equal(0, empty.Width);
            Host.Element(p => driver.FindElement("1", "missing", p), false);
        }

        [Fact]
        public void SetStructRunsTheXPathFromTheRootAndSetUseIDStopsAtTheNearestId()
        {
            try
            {
                driver.SetStruct();
                Assert.Equal("/html/body/div[1]/p[2]/b", Host.Element(p => driver.XpathToElement("//b", p)).XPath);
            }
            finally
            {
                driver.SetUseID();
            }
            Assert.Equal("//*[@id=\"top\"]/p[2]/b", Host.Element(p => driver.XpathToElement("//b", p)).XPath);
        }

        [Fact]
        public void FindElementFromPointGoesIntoTheFrameAndGivesPageCoordinates()
        {
            Host.AssertInnerOfFrame(Host.Element(p => driver.FindElementFromPoint(305, 145, p)));
        }

        [Fact]
        public void ElementMenuClickAndFocus()
        {
            Assert.True(driver.ElementMenu("//button"));
            Assert.Equal("menu", Script("return document.getElementById('button').textContent"));
            Assert.True(driver.Click("//button"));
            Assert.Equal("click", Script("return document.getElementById('button').textContent"));
            Assert.True(driver.SetFocus("//input[@id='edit']"));
            Assert.True(driver.GetFocus("//input[@id='edit']"));
            Assert.False(driver.GetFocus("//button"));
        }

        [Fact]
        public void EditAndCheckboxValues()
        {
            Assert.True(driver.EditSetValue("//input[@id='edit']", "new"));
            Assert.Equal("new", driver.EditGetValue("//input[@id='edit']"));
            Assert.Equal("change new", Script("return document.title"));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", true));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", true));
            Assert.True(driver.CheckboxGetValue("//input[@id='check']"));
            Assert.True(driver.CheckboxSetValue("//input[@id='check']", false));
            Assert.False(driver.CheckboxGetValue("//input[@id='check']"));
        }

        [Fact]
        public void ListValues()
        {
            Assert.Equal("Red\tGreen\tBlue\tDark　Blue", driver.GetSelectCollection("//select"));
            Assert.True(driver.ListSetValueByValue("//select", "Blue"));
            Assert.Equal("Blue", driver.ListGetSelectedValue("//select"));
            Assert.Equal(2, driver.ListGetSelectedIndex("//select"));
            Assert.True(driver.ListSetValueByValue("//select", "Dark　Blue"));
            Assert.Equal(3, driver.ListGetSelectedIndex("//select"));
            Assert.True(driver.ListSetValueByIndex("//select", 1));
            Assert.Equal("Green", driver.ListGetSelectedValue("//select"));
            Assert.False(driver.ListSetValueByValue("//select", "Purple"));
        }

        [Fact]
        public void ScrollPositionsAndDisplay()
        {
            Assert.True(driver.ElementIsDisplay("//input[@id='edit']"));
            Assert.False(driver.ElementIsDisplay("//div[@id='far']"));
            Script("window.scrollTo(0, 2700)");
            Assert.True(driver.ElementIsDisplay("//div[@id='far']"));
            Assert.Equal(2700, Host.ScrollTop(driver.GetScrollPosition));

            Assert.Equal(200, driver.ElementGetScrollWidth("//div[@id='box']"));
            Assert.Equal(150, driver.ElementGetScrollHeight("//div[@id='box']"));
            Assert.True(driver.ElementSetScrollLeft("//div[@id='box']", 30));
            Assert.True(driver.ElementSetScrollTop("//div[@id='box']", 40));
            Assert.Equal(30, driver.ElementGetScrollLeft("//div[@id='box']"));
            Assert.Equal(40, driver.ElementGetScrollTop("//div[@id='box']"));
            Assert.False(driver.ElementSetScrollLeft("//div[@id='top']", 30));
            Assert.False(driver.ElementSetScrollTop("//div[@id='top']", 30));
        }

        [Fact]
        public void Tabs()
        {
            Assert.True(driver.TabOpen(ChromeBrowser.Page("frame.html")));
            Assert.Equal("1", driver.GetCurrentTab());
            Assert.True(driver.SwithTab("0"));
            Assert.Equal("0", driver.GetCurrentTab());
            Assert.False(driver.SwithTab("2"));
            Assert.True(driver.SwithTab("1"));
            Assert.True(driver.TabClose());
            Assert.True(driver.SwithTab("0"));
            Assert.Equal(ChromeBrowser.Page("page.html"), driver.GetURL());
        }

        [Fact]
        public void SwitchFrameAndReleaseFrame()
        {
            Assert.False(driver.SwitchFrame("//button"));
            Assert.True(driver.SwitchFrame("//iframe"));
            Assert.Equal("inner", Host.Element(p => driver.XpathToElement("//span", p)).Text);
            driver.ReleaseFrame();
            Assert.Equal("First", Host.Element(p => driver.XpathToElement("//p", p)).Text);
        }

        [Fact]
        public void ExecuteJavascriptLimitsTheResultTo16KBOfUTF8()
        {
            Assert.Equal("3", Script("return 1 + 2"));
            Assert.Equal("", Script("return null"));
            Assert.Equal(16384, Script("return 'x'.repeat(16384)").Length);
            Assert.Null(Script("return 'x'.repeat(16385)"));
            Assert.Null(Script("return 'あ'.repeat(6000)"));
        }

        [Fact]
        public void ExsistDeleteFindsAPresentElementAndFailsAtOnceOnAnAbsentOne()
        {
            Assert.True(driver.ExsistDelete("1", "edit"));
            var watch = Stopwatch.StartNew();
            Assert.False(driver.ExsistDelete("5", "//missing"));
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(2));
        }

        [Fact]
        public void GetTableDataFailsOnATableWithNoTd()
        {
            Assert.False(driver.GetTableData("//table", Program.NewBuffer<TBrowserTableRectRecord>(), Program.NewBuffer<CellStatus>()));
        }

        [Fact]
        public void QuitEndsTheBrowser()
        {
            IEvbefenRoboChromeDriver other = new ChromeBrowser().Driver;
            other.Quit();
            Assert.Throws<NullReferenceException>(() => other.GetURL());
        }
    }
}
