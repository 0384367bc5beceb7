/*
 * Drives pre-Chromium Edge through Selenium's EdgeDriver, starting only when the registry lists an
 * Edge app package. Page scroll is read from document.body, and visibility is judged against the
 * viewport size. Point lookups walk into nested frames, recording frame XPaths and offsets, before
 * writing the result with StructureToPtrWithOffset.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using OpenQA.Selenium;
using OpenQA.Selenium.Edge;
using OpenQA.Selenium.Interactions;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboLegacyEdgeDriver : EvbefenRoboWebDriver
    {
        private const string REG_EDGE_KEY = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\PackageRepository\Packages\";
        #region IWebDriver
        public override bool SetWebBrowser()
        {
            try
            {
                // A false result from IsInstalled ends start-up before any driver process is
                // launched.
                if (!this.IsInstalled(REG_EDGE_KEY))
                {
                    return false;
                }

                var options = new EdgeOptions();
                var edgeDriverService = EdgeDriverService.CreateDefaultService();
                edgeDriverService.HideCommandPromptWindow = true;
                driver = new EdgeDriver(edgeDriverService, options);
                driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(5);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// Reads horizontal scroll from document.body and returns the raw script result.
        /// ElementIsDisplay converts it with Convert.ToInt32.
        /// </summary>
        protected override object GetScrollLeft()
        {
            return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var left;
                left = document.body.scrollLeft;
                return left;");
        }
        protected override object GetScrollTop()
        {
            return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var top;
                top = document.body.scrollTop;
                return top;");
        }
        public override bool ElementIsDisplay(string xPath)
        {
            // Any lookup or script failure, including a missing element, returns false.
            try
            {
                var editElement = driver.FindElement(By.XPath(xPath));
                // The root element's clientWidth and clientHeight give the viewport size the
                // element must fit inside.
                int clientWidth = System.Convert.ToInt32(((IJavaScriptExecutor)driver).ExecuteScript("return document.documentElement.clientWidth;"));
                int clientHeight = System.Convert.ToInt32(((IJavaScriptExecutor)driver).ExecuteScript("return document.documentElement.clientHeight;"));

                int scroll_top = System.Convert.ToInt32(this.GetScrollTop());
                int scroll_left = System.Convert.ToInt32(this.GetScrollLeft());

                int left_x = editElement.Location.X + scroll_left;
                int top_y = editElement.Location.Y + scroll_top;
                // The scroll offsets are added and then subtracted again, so the test reduces to
                // Location.X >= 0 and Location.X + width < clientWidth, and likewise for Y with
                // clientHeight. Example: clientWidth 1000, X 900 and width 50 give w = -50, which
                // counts as visible; X 980 gives w = 30, which does not.
                int w = left_x + editElement.Size.Width - scroll_left - clientWidth;
                int h = top_y + editElement.Size.Height - scroll_top - clientHeight;
                if (((-clientWidth <= w) && (w - editElement.Size.Width >= -clientWidth) && (w < 0)) && ((-clientHeight <= h) && (h - editElement.Size.Height >= -clientHeight) && (h < 0)))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike the IE-mode lookup, the point is shifted only by each frame's location, not by
        /// scroll. FrameOffset still subtracts the values that ElementGetScrollLeft and
        /// ElementGetScrollTop return for the frame's XPath after switching into the frame.
        /// </summary>
        public override bool FindElementFromPoint(int x, int y, IntPtr p_searchData)
        {
            IWebElement elem = null;
            IWebElement sub_elem = null;
            try
            {
                if (driver is IJavaScriptExecutor)
                {
                    // Starts from the top document so that a frame left selected by earlier calls
                    // does not affect the hit test.
                    driver.SwitchTo().DefaultContent();

                    Point FrameOffset;
                    FrameOffset.x = 0;
                    FrameOffset.y = 0;
                    String FrameXpath = "";
                    String _xpath = "";
                    elem = PointToElement(x, y);
                    while (elem != null && ("frame".Equals(elem.TagName.ToLower()) || "iframe".Equals(elem.TagName.ToLower())))
                    {
                        if (this.useid)
                        {
                            _xpath = (String)((IJavaScriptExecutor)driver).ExecuteScript(GET_XPATH_SCRIPT, elem);
                        }
                        else
                        {
                            _xpath = (String)((IJavaScriptExecutor)driver).ExecuteScript(GET_XPATH_SCRIPT_STRUCT, elem);
                        }
                        // Example: a point (300, 200) over an iframe at (100, 50) becomes (200,
                        // 150) inside it, and FrameXpath gains that iframe's path followed by
                        // $FRAME$.
                        FrameXpath = FrameXpath + _xpath + "$FRAME$";
                        x = x - elem.Location.X;
                        y = y - elem.Location.Y;

                        FrameOffset.x = FrameOffset.x + elem.Location.X;
                        FrameOffset.y = FrameOffset.y + elem.Location.Y;

                        driver.SwitchTo().Frame(elem);
                        FrameOffset.x = FrameOffset.x - ElementGetScrollLeft(_xpath);
                        FrameOffset.y = FrameOffset.y - ElementGetScrollTop(_xpath);
                        sub_elem = PointToElement(x, y);
                        // If nothing is found inside the frame, the loop ends and the frame
                        // element itself is written.
                        if (sub_elem == null)
                        {
                            break;
                        }
                        else
                        {
                            elem = sub_elem;
                        }
                    }

                    StructureToPtrWithOffset(elem, p_searchData, FrameOffset, FrameXpath);
                }
                // Returns to the top document so that later calls do not run inside a frame.
                driver.SwitchTo().DefaultContent();
                return true;
            }
            catch (Exception)
            {
                // Best-effort reset. Its own failure is ignored, so false is still returned.
                try
                {
                    // 後処理のためframe無しの状態にする
                    driver.SwitchTo().DefaultContent();
                }
                catch (Exception)
                {
                }
                return false;
            }

        }
        /// <summary>
        /// Returns true when any subkey of regKey under HKEY_CLASSES_ROOT begins with the Edge
        /// package prefix. A missing key gives false, and only NullReferenceException is caught.
        /// </summary>
        protected bool IsInstalled(String regKey)
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(regKey))
                {
                    if (key != null)
                    {
                        foreach (String subKeyName in key.GetSubKeyNames())
                        {
                            if (subKeyName.StartsWith("Microsoft.MicrosoftEdge_"))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }
        #endregion
    }
}
