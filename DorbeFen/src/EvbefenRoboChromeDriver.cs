/*
 * Starts a Chrome session through Selenium. The inherited profile arguments are added only when
 * the inherited flag is set. Unlike the Edge variants, a failed start throws instead of returning
 * false.
 */
using System;
using System.Runtime.InteropServices;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace DorbeFen
{
    [ClassInterface(ClassInterfaceType.None)]
    public class EvbefenRoboChromeDriver : EvbefenRoboWebDriver, IEvbefenRoboChromeDriver
    {
        public override bool SetWebBrowser()
        {
            var options = new ChromeOptions();
            options.AddArgument("disable-infobars ");
            if (profileSpecificationJudge)
            {
                options.AddArguments(userDataPath);
            }
            var chromeDriverService = ChromeDriverService.CreateDefaultService();
            chromeDriverService.HideCommandPromptWindow = true;
            // The third argument raises the timeout for each WebDriver command to 600 seconds.
            driver = new ChromeDriver(chromeDriverService, options, TimeSpan.FromSeconds(600));
            driver.Manage().Timeouts().ImplicitWait = TimeSpan.FromSeconds(5);
            return true;
        }
    }
}
