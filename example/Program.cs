// The host's part: calls the COM classes through their interfaces, as the host program does.
using System;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Runtime.InteropServices;
using CSharpDLL;
using DorbeFen;

namespace Example
{
    public static class Program
    {
        // Each shared memory holds up to this many chars after its Int32 length.
        private const int PARAM_CHARS = 32768;

        public static int Main(string[] args)
        {
            if (args.Length >= 3 && Array.IndexOf(new[] { "chrome", "firefox", "edge", "legacyedge", "iemode" }, args[0]) >= 0)
            {
                return RunBrowser(args);
            }
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example.exe <ITestDll method> <input>");
                Console.Error.WriteLine("       Example.exe <chrome|firefox|edge|legacyedge|iemode> <url> <xpath> [browser arguments...]");
                return 2;
            }
            string output;
            int result = CallTestDll(args[0], args[1], out output);
            Console.WriteLine(result);
            if (args[0] == "Add")
            {
                Console.WriteLine(output);
            }
            return 0;
        }

        /// <summary>
        /// Puts input into FInputParam (Int32 length, then UTF-16 chars), empties FOutputParam,
        /// calls the named ITestDll method and reads back what it wrote there. The DLL keeps its
        /// own handles to both, so they are opened again when they are still there.
        /// </summary>
        public static int CallTestDll(string method, string input, out string output)
        {
            using (MemoryMappedFile inputMap = MemoryMappedFile.CreateOrOpen("FInputParam", 4 + 2 * PARAM_CHARS))
            using (MemoryMappedFile outputMap = MemoryMappedFile.CreateOrOpen("FOutputParam", 4 + 2 * PARAM_CHARS))
            {
                using (MemoryMappedViewAccessor accessor = inputMap.CreateViewAccessor())
                {
                    accessor.Write(0, input.Length);
                    accessor.WriteArray(4, input.ToCharArray(), 0, input.Length);
                }
                using (MemoryMappedViewAccessor accessor = outputMap.CreateViewAccessor())
                {
                    accessor.Write(0, 0);
                }
                ITestDll dll = new SharedMemorySummer();
                var call = (Func<string, string, int>)Delegate.CreateDelegate(typeof(Func<string, string, int>), dll, typeof(ITestDll).GetMethod(method));
                int result = call(input, "");
                using (MemoryMappedViewAccessor accessor = outputMap.CreateViewAccessor())
                {
                    char[] text = new char[accessor.ReadInt32(0)];
                    accessor.ReadArray(4, text, 0, text.Length);
                    output = new string(text);
                }
                return result;
            }
        }

        /// <summary>
        /// Starts the browser class through its COM interface, opens url and prints the element
        /// at xpath as the host reads it.
        /// </summary>
        private static int RunBrowser(string[] args)
        {
            Action<string> setPath = null;
            Func<bool> setWebBrowser;
            Func<string, bool> navigate;
            Func<string, IntPtr, bool> xpathToElement;
            Action quit;
            switch (args[0])
            {
                case "chrome":
                    IEvbefenRoboChromeDriver chrome = new EvbefenRoboChromeDriver();
                    setPath = chrome.SetPath;
                    setWebBrowser = chrome.SetWebBrowser;
                    navigate = chrome.Navigate;
                    xpathToElement = chrome.XpathToElement;
                    quit = chrome.Quit;
                    break;
                case "firefox":
                    // The Firefox interface has no XpathToElement: its FindElement by XPath (5) does that.
                    IEvbefenRoboFirefoxDriver firefox = new EvbefenRoboFirefoxDriver();
                    setWebBrowser = firefox.SetWebBrowser;
                    navigate = firefox.Navigate;
                    xpathToElement = (xPath, p) => firefox.FindElement("5", xPath, p);
                    quit = firefox.Quit;
                    break;
                case "iemode":
                    IEvbefenRoboEdgeIEModeDriver ieMode = new EvbefenRoboEdgeIEModeDriver();
                    setWebBrowser = ieMode.SetWebBrowser;
                    navigate = ieMode.Navigate;
                    xpathToElement = ieMode.XpathToElement;
                    quit = ieMode.Quit;
                    break;
                default:
                    IEvbefenRoboEdgeDriver edge = new EvbefenRoboEdgeDriver();
                    if (args[0] == "edge")
                    {
                        edge.UseChromiumEdge();
                    }
                    else
                    {
                        edge.UseLegacyEdge();
                    }
                    setPath = edge.SetPath;
                    setWebBrowser = edge.SetWebBrowser;
                    navigate = edge.Navigate;
                    xpathToElement = edge.XpathToElement;
                    quit = edge.Quit;
                    break;
            }
            if (setPath != null && args.Length > 3)
            {
                setPath(string.Join("\t", args, 3, args.Length - 3));
            }
            if (!setWebBrowser())
            {
                Console.WriteLine("SetWebBrowser failed");
                return 1;
            }
            try
            {
                Console.WriteLine("Navigate: " + navigate(args[1]));
                IntPtr element = NewBuffer<WebElement>();
                Console.WriteLine("XpathToElement: " + xpathToElement(args[2], element));
                WebElement read = ReadStruct<WebElement>(element);
                foreach (FieldInfo field in typeof(WebElement).GetFields())
                {
                    Console.WriteLine(field.Name + ": " + field.GetValue(read));
                }
            }
            finally
            {
                quit();
            }
            return 0;
        }

        /// <summary>
        /// A fresh zeroed buffer for one call that writes a T.
        /// </summary>
        public static IntPtr NewBuffer<T>()
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(size);
            Marshal.Copy(new byte[size], 0, buffer, size);
            return buffer;
        }

        /// <summary>
        /// Reads a T field by field, as a host does: Mono's PtrToStructure can't read BSTR fields.
        /// </summary>
        public static T ReadStruct<T>(IntPtr buffer)
        {
            object read = Activator.CreateInstance(typeof(T));
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                int offset = (int)Marshal.OffsetOf(typeof(T), field.Name);
                if (field.FieldType == typeof(string))
                {
                    IntPtr bstr = Marshal.ReadIntPtr(buffer, offset);
                    field.SetValue(read, bstr == IntPtr.Zero ? null : Marshal.PtrToStringBSTR(bstr));
                }
                else if (field.FieldType == typeof(bool))
                {
                    field.SetValue(read, Marshal.ReadInt16(buffer, offset) != 0);
                }
                else
                {
                    field.SetValue(read, Marshal.ReadInt32(buffer, offset));
                }
            }
            return (T)read;
        }
    }
}
