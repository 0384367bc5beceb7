/*
 * Starts Chromium-based Edge through the Edge Selenium tools, adding the browser arguments that
 * SetPath collected. SetPath must run before SetWebBrowser for its arguments to take effect. Any
 * failure while starting is reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Edge.SeleniumTools;
using Microsoft.Win32;
using OpenQA.Selenium;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboChromiumEdgeDriver : EvbefenRoboWebDriver
    {
        private const string REG_EDGE_KEY = @"Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\PackageRepository\Packages\";
        public List<string> edgeUserDataPath = new List<string>();
        public Boolean edgeProfileSpecificationJudge = false;

        public override void SetPath(string s)
        {
            // Each tab-separated piece becomes one browser argument, so a string with one tab
            // gives two arguments. Repeated calls append to the same list, and empty pieces are
            // kept.
            string[] edgeOptions = s.Split('\t');
            edgeUserDataPath.AddRange(edgeOptions);
            edgeProfileSpecificationJudge = true;
        }
        #region IEvbefenWebDriver
        public override bool SetWebBrowser()
        {
            try
            {
                EdgeOptions options = new EdgeOptions();
                // Without UseChromium, these options would target the legacy EdgeHTML driver
                // instead of Chromium Edge.
                options.UseChromium = true;
                if (edgeProfileSpecificationJudge)
                {
                    options.AddArguments(edgeUserDataPath);
                }
                var edgeDriverService = EdgeDriverService.CreateChromiumService();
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
        /// Reports whether the key regKey under HKEY_CLASSES_ROOT has a subkey whose name begins
        /// with the Edge package prefix. A missing key yields false. Exceptions other than
        /// NullReferenceException still propagate.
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
