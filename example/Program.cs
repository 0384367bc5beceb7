// The host's part: calls the COM classes through their interfaces, as the host program does.
using System;
using System.IO.MemoryMappedFiles;
using CSharpDLL;

namespace Example
{
    public static class Program
    {
        // Each shared memory holds up to this many chars after its Int32 length.
        private const int PARAM_CHARS = 32768;

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example.exe <ITestDll method> <input>");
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
    }
}
