/*
 * Presents one Edge driver object that forwards nearly every operation to an inner driver, either
 * the legacy Edge implementation or the Chromium one. A caller must first pick the engine with
 * UseLegacyEdge or UseChromiumEdge. Until then edgeDriver stays null, and every forwarded call
 * would throw NullReferenceException. After that, configuration calls such as SetPath, SetUseID
 * and SetStruct go to the inner driver, SetWebBrowser starts it and Quit ends it. Only the scroll
 * readers and the registry check run on this object itself.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using OpenQA.Selenium;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboEdgeDriver : EvbefenRoboWebDriver, IEvbefenRoboEdgeDriver
    {
        private const string REG_EDGE_KEY = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\PackageRepository\Packages\";

        /// <summary>
        /// Selects which page element the scroll readers below read from. It starts true even
        /// before any inner driver exists.
        /// </summary>
        private Boolean legacyEdgeFlag = true;
        /// <summary>
        /// The inner driver that receives every forwarded call; it is replaced on each
        /// UseLegacyEdge or UseChromiumEdge call.
        /// </summary>
        private EvbefenRoboWebDriver edgeDriver;

        /// <summary>
        /// Each call builds a fresh inner driver, so paths and flags given to a previous inner
        /// driver are lost. Call it before SetPath and the other setters.
        /// </summary>
        public void UseLegacyEdge()
        {
            legacyEdgeFlag = true;
            edgeDriver = new EvbefenRoboLegacyEdgeDriver();
        }
        /// <summary>
        /// Works like UseLegacyEdge but for Chromium Edge. With this engine, SetPath splits its
        /// input on tabs into browser arguments.
        /// </summary>
        public void UseChromiumEdge()
        {
            legacyEdgeFlag = false;
            edgeDriver = new EvbefenRoboChromiumEdgeDriver();
        }

        /// <summary>
        /// Forwarded unchanged, so how the string is read depends on the chosen engine.
        /// </summary>
        public override void SetPath(string s)
        {
            edgeDriver.SetPath(s);
        }

        public override void SetUseID()
        {
            edgeDriver.SetUseID();
        }

        public override void SetStruct()
        {
            edgeDriver.SetStruct();
        }

        #region IWebDriver
        /// <summary>
        /// Returns the inner driver's result. Both inner engines catch start-up failures and return
        /// false.
        /// </summary>
        public override bool SetWebBrowser()
        {
            return edgeDriver.SetWebBrowser();
        }
        public override bool Navigate(string url)
        {
            return edgeDriver.Navigate(url);
        }
        #endregion
        #region EvbefenRoboWebDriver
        /// <summary>
        /// The search and tab members below pass their arguments and results through unchanged.
        /// Buffers behind the IntPtr parameters are filled by the inner driver.
        /// </summary>
        public override bool FindElement(string searchType, string searchKey, IntPtr p_searchData)
        {
            return edgeDriver.FindElement(searchType, searchKey, p_searchData);
        }
        public override bool ElementMenu(string xPath)
        {
            return edgeDriver.ElementMenu(xPath);
        }
        /// <summary>
        /// Legacy Edge overrides this with its own frame-walking lookup, while Chromium Edge uses
        /// the inherited one.
        /// </summary>
        public override bool FindElementFromPoint(int x, int y, IntPtr p_searchData)
        {
            return edgeDriver.FindElementFromPoint(x, y, p_searchData);
        }
        public override string GetSelectCollection(string XPath)
        {
            return edgeDriver.GetSelectCollection(XPath);
        }
        public override bool GetScrollPosition(IntPtr p_pointData)
        {
            return edgeDriver.GetScrollPosition(p_pointData);
        }
        public override bool TabOpen(string URL)
        {
            return edgeDriver.TabOpen(URL);
        }
        public override bool TabClose()
        {
            return edgeDriver.TabClose();
        }
        public override bool SwithTab(string tab)
        {
            return edgeDriver.SwithTab(tab);
        }
        public override string GetCurrentTab()
        {
            return edgeDriver.GetCurrentTab();
        }
        public override bool SetFocus(string xPath)
        {
            return edgeDriver.SetFocus(xPath);
        }
        public override bool GetFocus(string xPath)
        {
            return edgeDriver.GetFocus(xPath);
        }
        public override string GetURL()
        {
            return edgeDriver.GetURL();
        }
        #endregion
        #region EvbefenRoboFrame
        /// <summary>
        /// 通过iframe的xpath跳转到iframe
        /// </summary>
        /// <param name="xPath"></param>
        public override bool SwitchFrame(string xPath)
        {
            // Frame selection lives in the inner driver's session, so switching and releasing both
            // act there.
            return edgeDriver.SwitchFrame(xPath);
        }

        /// <summary>
        /// 跳转到生成driver时的主frame下
        /// </summary>
        public override void ReleaseFrame()
        {
            edgeDriver.ReleaseFrame();
        }
        #endregion

        #region IEvbefenWebDriver
        /// <summary>
        /// Each element action below forwards to the inner driver with its arguments and result
        /// unchanged.
        /// </summary>
        public override bool Click(string xPath)
        {
            return edgeDriver.Click(xPath);
        }
        public override bool EditSetValue(string xPath, string value)
        {
            return edgeDriver.EditSetValue(xPath, value);
        }
        public override string EditGetValue(string xPath)
        {
            return edgeDriver.EditGetValue(xPath);
        }
        public override bool CheckboxSetValue(string xPath, bool isChecked)
        {
            return edgeDriver.CheckboxSetValue(xPath, isChecked);
        }
        public override bool CheckboxGetValue(string xPath)
        {
            return edgeDriver.CheckboxGetValue(xPath);
        }
        public override bool ListSetValueByValue(string xPath, string value)
        {
            return edgeDriver.ListSetValueByValue(xPath, value);
        }
        public override bool ListSetValueByIndex(string xPath, int index)
        {
            return edgeDriver.ListSetValueByIndex(xPath, index);
        }
        public override string ListGetSelectedValue(string xPath)
        {
            return edgeDriver.ListGetSelectedValue(xPath);
        }
        public override int ListGetSelectedIndex(string xPath)
        {
            return edgeDriver.ListGetSelectedIndex(xPath);
        }
        public override int ElementGetScrollLeft(string xPath)
        {
            return edgeDriver.ElementGetScrollLeft(xPath);
        }
        public override int ElementGetScrollTop(string xPath)
        {
            return edgeDriver.ElementGetScrollTop(xPath);
        }
        public override int ElementGetScrollWidth(string xPath)
        {
            return edgeDriver.ElementGetScrollWidth(xPath);
        }
        public override int ElementGetScrollHeight(string xPath)
        {
            return edgeDriver.ElementGetScrollHeight(xPath);
        }
        public override bool ElementSetScrollLeft(string xPath, int x)
        {
            return edgeDriver.ElementSetScrollLeft(xPath,x);
        }
        public override bool ElementSetScrollTop(string xPath, int y)
        {
            return edgeDriver.ElementSetScrollTop(xPath, y);
        }
        /// <summary>
        /// Legacy Edge replaces this with a check that the element lies wholly inside the viewport,
        /// while Chromium Edge uses the inherited check.
        /// </summary>
        public override bool ElementIsDisplay(string xPath)
        {
            return edgeDriver.ElementIsDisplay(xPath);
        }
        #endregion
        #region 
        /// <summary>
        /// Ends the inner driver's session. The inner driver object stays in place, so a later
        /// SetWebBrowser call goes to that same object.
        /// </summary>
        public override void Quit()
        {
            edgeDriver.Quit();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Legacy Edge reads page scroll from document.body and Chromium Edge from
        /// document.documentElement, so the flag picks the element. The raw script result is
        /// returned for the caller to convert.
        /// </summary>
        protected override object GetScrollLeft()
        {
            if (legacyEdgeFlag.Equals(true))
            {
                return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var left;
                left = document.body.scrollLeft;
                return left;");
            }
            else
            {
                return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var left;
                left = document.documentElement.scrollLeft;
                return left;");
            }
        }
        /// <summary>
        /// Vertical counterpart of GetScrollLeft, making the same choice between document.body and
        /// document.documentElement.
        /// </summary>
        protected override object GetScrollTop()
        {
            if (legacyEdgeFlag.Equals(true))
            {
                return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var top;
                top = document.body.scrollTop;
                return top;");
            }
            else
            {
                return ((IJavaScriptExecutor)driver).ExecuteScript(@"    var top;
                top = document.documentElement.scrollTop;
                return top;");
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
        /// <summary>
        /// These last members also forward unchanged, and the IntPtr buffers are filled by the
        /// inner driver.
        /// </summary>
        public override bool GetTableData(string xPath, IntPtr BrowserTableRect, IntPtr BrowserActionList)
        {
            return edgeDriver.GetTableData(xPath, BrowserTableRect, BrowserActionList);
        }

        public override bool XpathToElement(string xPath, IntPtr p_searchData)
        {
            return edgeDriver.XpathToElement(xPath, p_searchData);
        }

        public override bool ExsistDelete(string searchType, string searchKey)
        {
            return edgeDriver.ExsistDelete(searchType, searchKey);
        }

        public override bool ExecuteJavascript(string script, IntPtr result)
        {
            return edgeDriver.ExecuteJavascript(script, result);
        }
    }
}
