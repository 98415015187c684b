using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;

namespace ixroto
{
    public class SendConsoleMessageThread : IDisposable
    {
        private StreamWriter writer;
        private TcpClient tcpServerConnection;
        private Thread sendMessageThread;

        /// <summary>
        /// Sending starts here, so writer must already be usable.
        /// </summary>
        public SendConsoleMessageThread(TcpClient tcpServerConnection, StreamWriter writer)
        {
            this.writer = writer;
            this.tcpServerConnection = tcpServerConnection;
            sendMessageThread = new Thread(SendMessageStart);
            sendMessageThread.Name = "sendMessagesThread";
            // Background, so a thread blocked in Console.ReadLine cannot keep the process alive at
            // exit.
            sendMessageThread.IsBackground = true;
            sendMessageThread.Start();
        }

        private void SendMessageStart()
        {
            string message;
            // Connected reflects only the last socket operation, so a closed peer shows up after a
            // failed write.
            while(tcpServerConnection.Connected)
            {
                message = Console.ReadLine();
                // The console's input has ended.
                if (message == null) break;
                try{
                    writer.WriteLine(message);
                }catch(IOException){
                    break;    
                }
            }
            Log.Write(new StackFrame(0, true), "SendMessageThreadExit");
        }

        public void Dispose()
        {
             sendMessageThread.Abort();
        }
    }
}
