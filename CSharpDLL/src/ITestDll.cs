using System.Runtime.InteropServices;

namespace CSharpDLL
{
    /// <summary>
    /// The interface that the host calls; parameters and results pass through the shared memory
    /// FInputParam / FOutputParam.
    /// </summary>
    [ComVisible(true)]
    public interface ITestDll
    {
        int Add(string input, string output);

        int OnlyReturn1(string input, string output);

        int OnlyReturn2(string input, string output);

        int Reverse(string input, string output);

        int ShowDialog(string input, string output);

        int Error(string input, string output);
    }
}
