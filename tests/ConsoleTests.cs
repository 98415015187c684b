using System.Text;
using System.Threading;
using Xunit;

namespace Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void PrintsWhatAClientSendsToPort80()
        {
            var program = Parts.Start("ConsoleApplication1", "ConsoleApplication1.exe");
            var output = new StringBuilder();
            // Its output is read until it is as long as expected, it ends, or 10 s pass.
            var reading = new Thread(() =>
            {
                int c;
                // The loop stops at six characters, the length of ",hello", so a program that
                // keeps running with its output open cannot hold the thread past that.
                while (output.Length < ",hello".Length && (c = program.StandardOutput.Read()) != -1)
                    output.Append((char)c);
            });
            try
            {
                using (var client = Parts.Connect(80))
                {
                    client.GetStream().Write(Encoding.ASCII.GetBytes("hello"), 0, 5);
                    reading.Start();
                    reading.Join(10000);
                }
            }
            finally
            {
                Parts.Stop(program);
            }
            // Stop has killed the program by now, which ends its output, so this wait returns even
            // if the read was still blocked.
            reading.Join();
            Assert.Equal(",hello", output.ToString());
        }

        [Fact]
        public void PrintsOnlyTheMarkedMembers()
        {
            var program = Parts.Start("ConsoleApplication10", "ConsoleApplication10.exe");
            // Closing input gives end of file to any read of it, so ReadToEnd is not left waiting
            // on a program that reads input before it exits.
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
