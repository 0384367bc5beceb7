using System;
using System.IO;
using DorbeFen;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One browser class started through its COM interface, shared by the tests of one class.
    /// </summary>
    public abstract class Browser<T> : IDisposable
    {
        // Chromium runs as root here; the user agent shows that SetPath's arguments reach it.
        public const string ARGUMENTS = "--no-sandbox\t--user-agent=RoboTest";

        public readonly T Driver;
        public readonly bool Started;
        private readonly Action<T> quit;

        protected Browser(T driver, Func<T, bool> start, Action<T> quit)
        {
            Driver = driver;
            this.quit = quit;
            Started = start(driver);
        }

        public void Dispose()
        {
            if (Started)
            {
                quit(Driver);
            }
        }

        public static string Page(string name)
        {
            return new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages", name)).AbsoluteUri;
        }
    }

    public class ChromeBrowser : Browser<IEvbefenRoboChromeDriver>
    {
        public ChromeBrowser() : base(new EvbefenRoboChromeDriver(), d => { d.SetPath(ARGUMENTS); return d.SetWebBrowser(); }, d => d.Quit()) { }
    }

    public class FirefoxBrowser : Browser<IEvbefenRoboFirefoxDriver>
    {
        public FirefoxBrowser() : base(new EvbefenRoboFirefoxDriver(), d => d.SetWebBrowser(), d => d.Quit()) { }
    }

    public class ChromiumEdgeBrowser : Browser<IEvbefenRoboEdgeDriver>
    {
        public ChromiumEdgeBrowser() : base(new EvbefenRoboEdgeDriver(), d => { d.UseChromiumEdge(); d.SetPath(ARGUMENTS); return d.SetWebBrowser(); }, d => d.Quit()) { }
    }

    public class LegacyEdgeBrowser : Browser<IEvbefenRoboEdgeDriver>
    {
        public LegacyEdgeBrowser() : base(new EvbefenRoboEdgeDriver(), d => { d.UseLegacyEdge(); return d.SetWebBrowser(); }, d => d.Quit()) { }
    }

    public class EdgeIEModeBrowser : Browser<IEvbefenRoboEdgeIEModeDriver>
    {
        public EdgeIEModeBrowser() : base(new EvbefenRoboEdgeIEModeDriver(), d => d.SetWebBrowser(), d => d.Quit()) { }
    }

    public static class Host
    {
        /// <summary>
        /// Gives call a fresh zeroed buffer, checks what it returns and reads the WebElement that
        /// it wrote there, as a host does.
        /// </summary>
        public static WebElement Element(Func<IntPtr, bool> call, bool returns = true)
        {
            IntPtr buffer = Program.NewBuffer<WebElement>();
            Assert.Equal(returns, call(buffer));
            return Program.ReadStruct<WebElement>(buffer);
        }

        /// <summary>
        /// What ExecuteJavascript gives back, or null when it returns false.
        /// </summary>
        public static string Script(Func<string, IntPtr, bool> executeJavascript, string script)
        {
            IntPtr result = Program.NewBuffer<ScriptResult>();
            return executeJavascript(script, result) ? Program.ReadStruct<ScriptResult>(result).Value : null;
        }

        public static int ScrollTop(Func<IntPtr, bool> getScrollPosition)
        {
            IntPtr point = Program.NewBuffer<Point>();
            Assert.True(getScrollPosition(point));
            return Program.ReadStruct<Point>(point).y;
        }

        // The span inside the iframe of page.html, as FindElementFromPoint gives it.
        public static void AssertInnerOfFrame(WebElement element)
        {
            Assert.Equal("//*[@id=\"frame\"]$FRAME$//*[@id=\"inner\"]", element.XPath);
            Assert.Equal(new[] { 300, 140 }, new[] { element.LocationX, element.LocationY });
        }

        public static void AssertSecond(WebElement element)
        {
            Assert.Equal("p", element.TagName);
            Assert.Equal("Second text", element.Text);
            Assert.Equal("//*[@id=\"top\"]/p[2]", element.XPath);
        }
    }
}
