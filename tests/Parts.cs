using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts a part's program from its output folder, as the README does.
    /// </summary>
    static class Parts
    {
        public static readonly string Root =
            Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../"));

        public static Process Start(string part, string exe, string args = "")
        {
            string folder = Path.Combine(Root, part, "bin", "Debug");
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, exe) + "\" " + args)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Lets paths written with backslashes resolve, as the README's start commands do.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        public static void Stop(Process process)
        {
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
        }

        /// <summary>
        /// Waits up to 10 s for a window whose title holds the name to open on the display.
        /// </summary>
        public static void WaitForWindow(string name)
        {
            var search = Process.Start(new ProcessStartInfo("timeout", "10 xdotool search --sync --name " + name)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            search.StandardOutput.ReadToEnd();
            search.WaitForExit();
            Assert.Equal(0, search.ExitCode);
        }

        /// <summary>
        /// Connects to a program that has just been started, waiting for it to listen.
        /// </summary>
        public static TcpClient Connect(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return new TcpClient("127.0.0.1", port) { ReceiveTimeout = 5000 };
                }
                catch (SocketException)
                {
                    if (i == 100) throw;
                    Thread.Sleep(100);
                }
            }
        }
    }

    /// <summary>
    /// A raw client of the relay servers: each frame is a length byte and that many bytes.
    /// </summary>
    class FrameClient : IDisposable
    {
        public readonly TcpClient Client;
        readonly BinaryReader reader;

        public FrameClient(int port)
        {
            Client = Parts.Connect(port);
            reader = new BinaryReader(Client.GetStream());
        }

        public byte[] Read(byte type)
        {
            byte[] frame;
            do frame = Read(); while (frame[1] != type);
            return frame;
        }

        public byte[] Read()
        {
            return reader.ReadBytes(reader.ReadByte());
        }

        public bool Nothing()
        {
            Thread.Sleep(300);
            return Client.Available == 0;
        }

        public void Send(params byte[] data)
        {
            Client.GetStream().Write(new[] { (byte)data.Length }, 0, 1);
            Client.GetStream().Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            Client.Close();
        }
    }
}
