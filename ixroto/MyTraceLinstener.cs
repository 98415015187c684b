using System;
using System.Diagnostics;
using System.IO;

namespace ixroto
{
    /// <summary>
    /// Appends each line written to Debug or Trace to one file.
    /// </summary>
    public class MyTraceLinstener : TraceListener
    {
        private string path;

        public MyTraceLinstener(string path)
        {
            this.path = path;
        }

        public override void Write(string message)
        {
            lock (this)
            {
                File.AppendAllText(path, message);
            }
        }

        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }
    }
}
