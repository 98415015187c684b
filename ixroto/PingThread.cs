/*
 * Keeps a server connection alive by sending "PING :serverName" through the caller's StreamWriter
 * every ten seconds from a background thread. The thread starts in the constructor and stops when
 * the client stops reporting Connected or a write fails. Dispose aborts it.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Net.Sockets;

namespace ixroto
{
    public class PingThread : IDisposable
    {
        Thread pingThread;
        TcpClient tcpClient;
        StreamWriter writer;
        string serverName;
        public PingThread(TcpClient tcpClient, StreamWriter writer, string serverName)
        {
            this.serverName = serverName;
            this.tcpClient = tcpClient;
            this.writer = writer;
            
            pingThread = new Thread(PingThreadStart);
            pingThread.Name = "pingThread";
            // Background, so a pending sleep never keeps the process from exiting.
            pingThread.IsBackground = true;
            pingThread.Start();
            Log.Write(new StackFrame(0, true), "pingThreadStart");
        }
        void PingThreadStart()
        {
            while (tcpClient.Connected == true)
            {
                // Connected is checked before the wait, so one ping may be tried after the link
                // drops; its IOException ends the loop.
                Thread.Sleep(10000);
                try
                {

                    Log.Write(new StackFrame(0, true), "pinging");
                    writer.WriteLine("PING :" + serverName);
                }
                catch (IOException)
                {
                    break;
                }

            }
            Log.Write(new StackFrame(0, true));
        }
        public void Dispose()
        {
            Log.Write(new StackFrame(0, true), "PingThreadDispose");
            pingThread.Abort();
        }
    }
}
