using System;
using System.Linq;
using System.Windows.Forms;
using CSharpDLL;
using Example;
using Xunit;

namespace Tests
{
    public class CSharpDLLTests
    {
        private readonly ITestDll dll = new SharedMemorySummer();

        [Fact]
        public void AddWritesTheSumOfTheFirstTwoNumbersIntoFOutputParam()
        {
            string output;
            Assert.Equal(1, Program.CallTestDll("Add", "12\t30\t5", out output));
            Assert.Equal("42", output);
        }

        [Fact]
        public void AddReturns0OnInputThatIsNoNumber()
        {
            string output;
            Assert.Equal(0, Program.CallTestDll("Add", "12\tabc", out output));
            Assert.Equal("", output);
        }

        [Fact]
        public void OnlyReturn1AndOnlyReturn2Return1()
        {
            Assert.Equal(1, dll.OnlyReturn1("x", ""));
            Assert.Equal(1, dll.OnlyReturn2("x", ""));
        }

        [Fact]
        public void ReverseReturns1AndReturns0ForANullInput()
        {
            Assert.Equal(1, dll.Reverse("a\tb\tc", ""));
            Assert.Equal(0, dll.Reverse(null, ""));
        }

        [Fact]
        public void ShowDialogShowsItsMessageBoxAndReturns1()
        {
            bool shown = false;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                if (box != null)
                {
                    timer.Stop();
                    shown = true;
                    box.Close();
                }
            };
            timer.Start();
            Assert.Equal(1, dll.ShowDialog("hello", ""));
            Assert.True(shown);
        }

        [Fact]
        public void ErrorThrowsFormatException()
        {
            Assert.Throws<FormatException>(() => dll.Error("1", ""));
        }
    }
}
