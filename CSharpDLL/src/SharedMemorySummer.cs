using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.MemoryMappedFiles;

namespace CSharpDLL
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SharedMemorySummer : ITestDll
    {
        [ComVisible(true)]
        public int Add(string input, string output)
        {
            try
            {
                MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("FInputParam");
                MemoryMappedViewAccessor accessor = mmf.CreateViewAccessor();

                int length = accessor.ReadInt32(0);
                char[] buffer = new char[length];
                accessor.ReadArray(4, buffer, 0, buffer.Length);

                string str = new string(buffer);

                string[] strParam = str.Split('\t');
                int sum = 0;
                for (int  i = 0; i < 2; i++)
                {
                    sum += int.Parse(strParam[i]);
                }
                string result = sum.ToString();
                char[] res = result.ToCharArray();

                output = result;

                MemoryMappedFile mmf1 = MemoryMappedFile.OpenExisting("FOutputParam");
                MemoryMappedViewAccessor accessor1 = mmf1.CreateViewAccessor();
                accessor1.Write(0, res.Length);
                accessor1.WriteArray(4, res, 0, res.Length);

                return 1;
            }
            catch
            {
                return 0;
            }
        }

        public int OnlyReturn1(string input, string output)
        {
            try
            {
                output = "A";
                return 1;
            }
            catch
            {
                return 0;
            }
            
        }

        public int OnlyReturn2(string input, string output)
        {
            try
            {
                output = "A\tB";
                return 1;
            }
            catch
            {
                return 0;
            }
            
        }

        public int Reverse(string input, string output)
        {
            try
            {
                string[] temp = input.Split('\t');
                string res = temp[0];
                for (int i = temp.Length - 1; i > 0; i--)
                {
                    res += "\t" + temp[i];
                }

                output = res;
                return 1;
            }
            catch
            {
                return 0;
            }            
        }

        public int ShowDialog(string input, string output)
        {
            try
            {
                MessageBox.Show(input);
                return 1;
            }
            catch
            {
                return 0;
            }
            
        }

        public int Error(string input, string output)
        {
            string abc = "abc";
            output = int.Parse(abc).ToString();

            return 0;
        }
    }
}
