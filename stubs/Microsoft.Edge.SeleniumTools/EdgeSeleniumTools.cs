// Stand-in for the Microsoft.Edge.SeleniumTools package, which no package registry here serves.
// It holds only the members that EvbefenRoboChromiumEdgeDriver calls and hands them on to
// Selenium's own Chrome classes, so Chromium and chromedriver take the place of Edge and its driver.
using OpenQA.Selenium.Chrome;

namespace Microsoft.Edge.SeleniumTools
{
    public class EdgeOptions : ChromeOptions
    {
        public bool UseChromium { get; set; }
    }

    public static class EdgeDriverService
    {
        public static ChromeDriverService CreateChromiumService()
        {
            return ChromeDriverService.CreateDefaultService();
        }
    }

    public class EdgeDriver : ChromeDriver
    {
        public EdgeDriver(ChromeDriverService service, EdgeOptions options)
            : base(service, options)
        {
        }
    }
}
