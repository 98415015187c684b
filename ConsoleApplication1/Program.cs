/*
 * Accepts a single TCP connection on port 80 of every local interface, then writes each chunk of
 * received bytes to the console as ASCII text with a comma before it, until the peer closes.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            new Program();
        }

        public Program()
        {
            TcpListener listener = new TcpListener(IPAddress.Any, 80);
            listener.Start();
            // Blocks until the first client connects; no later clients are accepted.
            TcpClient client = listener.AcceptTcpClient();

            Debugger.Break();

            var stream = client.GetStream();
            byte[] data = new byte[1024];
            int length = 0;
            while (true)
            {
                if (client.Available > 0)
                {
                    // Reading at most what is already buffered keeps Read from blocking; with 1500
                    // bytes waiting, 1024 are read now and 476 on the next pass.
                    length = stream.Read(data, 0, Math.Min(client.Available, data.Length));
                    Console.Write("," + Encoding.ASCII.GetString(data, 0, length));
                    Thread.Sleep(10);
                }
                // Readable with nothing to read: the client has closed the connection.
                else if (client.Client.Poll(0, SelectMode.SelectRead) && client.Available == 0) break;
            }
            client.Close();
            listener.Stop();
        }
    }
}
