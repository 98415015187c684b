using System.Text;
using Xunit;

namespace Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void PrintsWhatAClientSendsToPort80()
        {
            var program = Parts.Start("009_ConsoleApplication1", "ConsoleApplication1.exe");
            try
            {
                using (var client = Parts.Connect(80))
                {
                    client.GetStream().Write(Encoding.ASCII.GetBytes("hello"), 0, 5);
                    var output = new StringBuilder();
                    while (output.ToString() != ",hello")
                        output.Append((char)program.StandardOutput.Read());
                }
            }
            finally
            {
                Parts.Stop(program);
            }
        }

        [Fact]
        public void PrintsOnlyTheMarkedMembers()
        {
            var program = Parts.Start("013_ConsoleApplication10", "ConsoleApplication10.exe");
            program.StandardInput.Close();
            string output = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            Assert.Contains("a: 10\t", output);
            Assert.Contains("b: 20\t", output);
            Assert.Contains("MyProperty: test\t", output);
            Assert.DoesNotContain("hidden", output);
        }
    }
}
