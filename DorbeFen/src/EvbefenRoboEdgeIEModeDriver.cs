/*
 * Drives Edge in Internet Explorer mode through the IE driver server, overriding element lookup,
 * point lookup and form actions for that engine. Each lookup ends in StructureToPtr or
 * StructureToPtrWithOffset. These copy the element's tag, text, state, geometry, type and a
 * generated XPath into an unmanaged WebElement buffer supplied by the caller. The inherited useid
 * flag chooses between two page scripts for the XPath: one anchors at the nearest ancestor with an
 * id, the other always walks from the root. Point lookups descend through nested frames, joining
 * each frame's XPath with $FRAME$ and summing frame offsets, and afterwards return to the top
 * document.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using OpenQA.Selenium;
using OpenQA.Selenium.IE;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboEdgeIEModeDriver : EvbefenRoboWebDriver, IEvbefenRoboEdgeIEModeDriver
    {
        private const string REG_EDGE_KEY = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\PackageRepository\Packages\";
        private EvbefenRoboWebDriver edgeDriver;
        public const String GET_XPATH_SCRIPT =
        @"    var NODE_TYPE_ELEMENT_NODE = 1;
            var element_node = arguments[0];
            if (element_node instanceof Array) {
              element_node = element_node[0];
            }
            var stacker = [];
            var node_name = '';
            var node_count = 0;
            var node_point = null;
            do {
                if (element_node.getAttribute(""id""))  {
                     stacker.unshift('/*[@id=""' + element_node.getAttribute(""id"") + '""]');
                    break;
                }
                node_name = element_node.nodeName.toLowerCase();
              if (element_node.parentNode.nodeName == '#document') {  
              } 
              else if (element_node.parentNode.children.length > 1) {
                    node_count = 0;
                    node_point = null;
                    for (i = 0;i < element_node.parentNode.children.length;i++) {
                       if (element_node.nodeName == element_node.parentNode.children[i].nodeName) {
                           node_count++;
                           if (element_node == element_node.parentNode.children[i]) {
                               node_point = node_count;
                           }
                           if (node_point != null && node_count > 1) {
                               node_name += '['+ node_point +']';
                               break;
                           }
                       }
                    }
               }
               stacker.unshift(node_name); 
             } while ((element_node = element_node.parentNode) != null && element_node.nodeName != '#document');
            return '/' + stacker.join('/');";
        /// <summary>
        /// Performs the same walk without the id shortcut, so the path always starts at the
        /// document's top element. Example: the second div in body gives /html/body/div[2].
        /// </summary>
        public const String GET_XPATH_SCRIPT_STRUCT =
        @"    var NODE_TYPE_ELEMENT_NODE = 1;
            var element_node = arguments[0];
            if (element_node instanceof Array) {
              element_node = element_node[0];
            }
            var stacker = [];
            var node_name = '';
            var node_count = 0;
            var node_point = null;
            do {
                node_name = element_node.nodeName.toLowerCase();
              if (element_node.parentNode.nodeName == '#document') {  
              } 
              else if (element_node.parentNode.children.length > 1) {
                    node_count = 0;
                    node_point = null;
                    for (i = 0;i < element_node.parentNode.children.length;i++) {
                       if (element_node.nodeName == element_node.parentNode.children[i].nodeName) {
                           node_count++;
                           if (element_node == element_node.parentNode.children[i]) {
                               node_point = node_count;
                           }
                           if (node_point != null && node_count > 1) {
                               node_name += '['+ node_point +']';
                               break;
                           }
                       }
                    }
               }
               stacker.unshift(node_name); 
             } while ((element_node = element_node.parentNode) != null && element_node.nodeName != '#document');
            return '/' + stacker.join('/');";
        #region IWebDriver
        /// <summary>
        /// Returns false on any failure. This includes a missing msedge.exe App Paths entry,
        /// because Registry.GetValue then returns null and ToString throws.
        /// </summary>
        public override bool SetWebBrowser()
        {
            try
            {
                string edgePath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\msedge.exe", "Path", null).ToString();

                var options = new InternetExplorerOptions();
                // These IE-driver options make the driver skip the Protected Mode zone check and
                // require the browser window to have focus while input is sent.
                options.RequireWindowFocus = true;
                options.IntroduceInstabilityByIgnoringProtectedModeSettings = true;
                var internetExplorerService = InternetExplorerDriverService.CreateDefaultService();
                internetExplorerService.HideCommandPromptWindow = true;

                // The registry value holds the folder, so the executable name is appended to form
                // the full path passed as ie.edgepath.
                edgePath += "\\msedge.exe";

                // These two capabilities tell the IE driver server to launch Edge from the given
                // path in IE mode instead of Internet Explorer.
                options.AddAdditionalCapability("ie.edgechromium", true);
                options.AddAdditionalCapability("ie.edgepath", edgePath);
                driver = new InternetExplorerDriver(internetExplorerService, options);

                // Element lookups below poll for up to 5 seconds before throwing, so each miss
                // costs that long.
                driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(5);
                return true;
            }
            catch
            {
                return false;
            }
        }

        protected override void StructureToPtr(IWebElement elem, IntPtr p_searchData)
        {
            // Every field of this struct is assigned in the non-null branch, as definite
            // assignment requires before the struct is passed to Marshal.
            WebElement robo_WebElement;
            if (elem != null)
            {
                // webdriver元素->RoboWebElement
                robo_WebElement.TagName = elem.TagName;
                // Text comes from the page's innerText through script rather than from
                // IWebElement.Text.
                robo_WebElement.Text = (string)((IJavaScriptExecutor)driver).ExecuteScript("return arguments[0].innerText", elem);
                robo_WebElement.Enabled = elem.Enabled;
                robo_WebElement.Selected = elem.Selected;
                robo_WebElement.LocationX = elem.Location.X;
                robo_WebElement.LocationY = elem.Location.Y;
                robo_WebElement.Width = elem.Size.Width;
                robo_WebElement.Height = elem.Size.Height;
                robo_WebElement.Displayed = elem.Displayed;
                robo_WebElement.TypeStr = elem.GetAttribute("type");

                String xPath;
                // useid chooses between the id-anchored path script and the purely structural one.
                if (this.useid)
                {
                    xPath = (String)((IJavaScriptExecutor)driver).ExecuteScript(GET_XPATH_SCRIPT, elem);
                }
                else
                {
                    xPath = (String)((IJavaScriptExecutor)driver).ExecuteScript(GET_XPATH_SCRIPT_STRUCT, elem);
                }
                
                
                robo_WebElement.XPath = xPath;
            }
            else
            {
                // A null element, as from an unknown search type, still writes a default struct,
                // so the buffer is always overwritten.
                robo_WebElement = new WebElement();
            }
            // With fDeleteOld set to true, Marshal first frees whatever the block's old contents
            // point to. So p_searchData must already hold a valid WebElement or zeros, sized for
            // that struct.
            Marshal.StructureToPtr(robo_WebElement, p_searchData, true);
        }
        #endregion

        #region IEvbefenRoboWebDriver
        /// <summary>
        /// searchType is a digit string: "1" id, "2" name, "3" CSS selector, "4" tag name, "5"
        /// XPath. Any other value writes an empty WebElement and still returns true.
        /// </summary>
        public override bool FindElement(string searchType, string searchKey, IntPtr p_searchData)
        {
            IWebElement elem = null;
            try
            {
                switch (searchType)
                {
                    case "1":
                        // Each FindElement call waits up to the implicit 5 seconds and throws when
                        // nothing matches. That lands in the catch and returns false with the
                        // buffer untouched.
                        elem = driver.FindElement(By.Id(searchKey));
                        break;
                    case "2":
                        elem = driver.FindElement(By.Name(searchKey));
                        break;
                    case "3":
                        elem = driver.FindElement(By.CssSelector(searchKey));
                        break;
                    case "4":
                        elem = driver.FindElement(By.TagName(searchKey));
                        break;
                    case "5":
                        elem = driver.FindElement(By.XPath(searchKey));
                        break;
                    default:
                        elem = null;
                        break;
                }
                StructureToPtr(elem, p_searchData);
                return true;
            }
            catch (Exception)
            {
                // Also reached when a script call inside StructureToPtr throws.
                return false;
            }

        }

        /// <summary>
        /// Like StructureToPtr, but shifts the location by the total frame offset and prefixes the
        /// frame path. Failures are passed on, so the caller does not report an unwritten buffer.
        /// </summary>
        protected override void StructureToPtrWithOffset(IWebElement elem, IntPtr p_searchData, Point FrameOffset, string FrameXpath)
        {
            // Example: with FrameOffset (100, 50) and an element at (10, 20) inside the frame, the
            // written location is (110, 70). The XPath then reads like
            // /html/body/iframe$FRAME$/html/body/div.
            try
            {
                WebElement robo_WebElement;
                if (elem != null)
                {
                    robo_WebElement.TagName = elem.TagName;
                    robo_WebElement.Text = (string)((IJavaScriptExecutor)driver).ExecuteScript("return arguments[0].innerText", elem);
                    robo_WebElement.Enabled = elem.Enabled;
                    robo_WebElement.Selected = elem.Selected;
                    robo_WebElement.LocationX = elem.Location.X + FrameOffset.x;
                    robo_WebElement.LocationY = elem.Location.Y + FrameOffset.y;
                    robo_WebElement.Width = elem.Size.Width;
                    robo_WebElement.Height = elem.Size.Height;
                    robo_WebElement.Displayed = elem.Displayed;
                    robo_WebElement.TypeStr = elem.GetAttribute("type");

                    String xPath;
                    if (this.useid)
                    {
                        xPath = (String)((IJavaScriptExecutor)driver).ExecuteScript(GET_XPATH_SCRIPT, elem);
                    }
                    else
                    {
                        xPath = (String)((IJavaScriptExecutor)driver).ExecuteScript(GET_XPATH_SCRIPT_STRUCT, elem);
                    }
                    
                    robo_WebElement.XPath = FrameXpath + xPath;
                }
                else
                {
                    robo_WebElement = new WebElement();
                }
                Marshal.StructureToPtr(robo_WebElement, p_searchData, true);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Descends from the top document into each frame or iframe found at the point,
        /// re-expressing the point in that frame's coordinates, until the hit is not a frame. If
        /// the driver cannot run scripts, nothing is written and true is still returned.
        /// </summary>
        public override bool FindElementFromPoint(int x, int y, IntPtr p_searchData)
        {
            IWebElement elem = null;
            IWebElement sub_elem = null;
            try
            {
                if (driver is IJavaScriptExecutor)
                {
                    // Starts from the top document so that a frame selected by earlier calls does
                    // not shift the hit test.
                    driver.SwitchTo().DefaultContent();

                    Point FrameOffset;
                    FrameOffset.x = 0;
                    FrameOffset.y = 0;
                    Point frame_scrollPoint;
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
                        // Each frame appends its own XPath and the $FRAME$ marker, so two nested
                        // frames give first$FRAME$second$FRAME$ before the element's path.
                        FrameXpath = FrameXpath+_xpath+"$FRAME$";
                        // These scroll values are read before switching into the frame and added
                        // to the point. FrameOffset instead subtracts the values read after the
                        // switch.
                        frame_scrollPoint.x = System.Convert.ToInt32(GetFrameScrollLeft());
                        frame_scrollPoint.y = System.Convert.ToInt32(GetFrameScrollTop());
                        // Example: point (300, 200) over a frame at (100, 50) with zero scroll
                        // gives the inner point (200, 150) and FrameOffset (100, 50).
                        x = x - elem.Location.X + frame_scrollPoint.x;
                        y = y - elem.Location.Y + frame_scrollPoint.y;

                        FrameOffset.x = FrameOffset.x + elem.Location.X;
                        FrameOffset.y = FrameOffset.y + elem.Location.Y;

                        driver.SwitchTo().Frame(elem);
                        FrameOffset.x = FrameOffset.x - System.Convert.ToInt32(GetFrameScrollLeft());
                        FrameOffset.y = FrameOffset.y - System.Convert.ToInt32(GetFrameScrollTop());
                        sub_elem = PointToElement(x, y);
                        // When nothing is found inside the frame, the loop ends and the frame
                        // element itself is written. Its XPath is already part of FrameXpath and
                        // its location is already in FrameOffset.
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
                // Returns to the top document after writing, so later calls do not run inside a
                // frame.
                driver.SwitchTo().DefaultContent();
                return true;
            }
            catch (Exception)
            {
                // Best-effort reset to the top document. A second failure is ignored, so false is
                // still returned.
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
        public override bool Click(string xPath)
        {
            try
            {
                var clickElement = driver.FindElement(By.XPath(xPath));
                try
                {
                    // A Control keypress is sent before the click. If the element rejects keys,
                    // the error is ignored and the click goes ahead.
                    clickElement.SendKeys(Keys.Control);
                }
                catch
                {
                }
                clickElement.Click();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override bool EditSetValue(string xPath, string value)
        {
            try
            {
                var editElement = driver.FindElement(By.XPath(xPath));
                try
                {
                    // A space is typed first, with any error ignored, and the script below then
                    // overwrites it.
                    editElement.SendKeys(" ");
                }
                catch
                {
                }
                if (String.IsNullOrEmpty(value))
                {
                    value = "";
                }
                IJavaScriptExecutor js;
                js = (IJavaScriptExecutor)driver;
                // Setting value through script fires no input or change events, so handlers
                // listening for typing are not triggered.
                js.ExecuteScript("arguments[0].value=arguments[1]", editElement, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        public override bool CheckboxSetValue(string xPath, bool isChecked)
        {
            try
            {
                var editElement = driver.FindElement(By.XPath(xPath));
                // Clicks only when the current state differs, so asking for the state the box
                // already has does nothing and returns true.
                if ((isChecked && !editElement.Selected) || (!isChecked && editElement.Selected))
                {
                    editElement.Click();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public override bool ListSetValueByValue(string xPath, string value)
        {
            try
            {
                var editElement = driver.FindElement(By.XPath(xPath));
                ((IJavaScriptExecutor)driver).ExecuteScript(@"const newEvent = function(type, eventInitDict) {
              const event = document.createEvent('Event');
            
              eventInitDict = eventInitDict || {};
              event.initEvent(type, eventInitDict.bubbles, eventInitDict.cancelable);
              return event;
            };
var selectLength = arguments[0].length;
for(let i = 0; i < selectLength; i++){
  if(arguments[0].options[i].text == arguments[1]){
    arguments[0].selectedIndex = i; 
  }
}
arguments[0].dispatchEvent(newEvent('change', { bubbles: true, cancelable: false }));", editElement, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        public override bool ListSetValueByIndex(string xPath, int index)
        {
            try
            {
                var editElement = driver.FindElement(By.XPath(xPath));
                ((IJavaScriptExecutor)driver).ExecuteScript(@"const newEvent = function(type, eventInitDict) {
              const event = document.createEvent('Event');
            
              eventInitDict = eventInitDict || {};
              event.initEvent(type, eventInitDict.bubbles, eventInitDict.cancelable);
              return event;
            };arguments[0].selectedIndex = arguments[1];arguments[0].dispatchEvent(newEvent('change', { bubbles: true, cancelable: false })); ", editElement, index);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion
        #region private method
        /// <summary>
        /// Reads page scroll from document.documentElement and returns the raw script result for
        /// the caller to convert.
        /// </summary>
        protected override object GetScrollLeft()
        {
            return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var left;
                left = document.documentElement.scrollLeft;
                return left;");
        }
        protected override object GetScrollTop()
        {
            return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var top;
                top = document.documentElement.scrollTop;
                return top;");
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
