/*
 * Starts Firefox from the path recorded under the Windows App Paths registry key. Point lookups
 * are shifted by the page scroll before the inherited lookup runs.
 */
using System;
using System.Runtime.InteropServices;
using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Support.UI;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboFirefoxDriver : EvbefenRoboWebDriver, IEvbefenRoboFirefoxDriver
    {
        private const string REG_FIREFOX_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\firefox.exe";
        #region IWebDriver
        public override bool SetWebBrowser()
        {
            // GetBrowserPath resolves REG_FIREFOX_KEY. A null or empty result returns false before
            // any driver process starts, while later start-up failures throw.
            string strPath = this.GetBrowserPath(REG_FIREFOX_KEY);
            if (String.IsNullOrEmpty(strPath))
            {
                return false;
            }

            FirefoxDriverService firefoxDriverService = FirefoxDriverService.CreateDefaultService();
            firefoxDriverService.HideCommandPromptWindow = true;
            firefoxDriverService.FirefoxBinaryPath = strPath;
            driver = new FirefoxDriver(firefoxDriverService);
            driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(5);
            return true;
        }
        #endregion
        #region 私有方法
        public override bool FindElementFromPoint(int x, int y, IntPtr p_searchData)
        {
            object left, top;
            left = GetScrollLeft();
            top = GetScrollTop();
            // Example: x 500 with scrollLeft 120 becomes 380. Convert.ToInt32 treats a null script
            // result as 0.
            x -= System.Convert.ToInt32(left);
            y -= System.Convert.ToInt32(top);
            return base.FindElementFromPoint(x, y, p_searchData);
        }
        #endregion
    }
}
