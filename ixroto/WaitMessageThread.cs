/*
 * Reads the server connection line by line on its own thread, raising onMessage for each line and
 * onDisconnect once reading ends. Reading starts in the constructor, so lines that arrive before a
 * handler is attached are read and dropped.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Diagnostics;

namespace ixroto
{
    public class WaitMessageThread
    {
        private TcpClient tcpServerConnection;
        private StreamReader reader;
        public WaitMessageThread(TcpClient tcpServerConnection, StreamReader reader)
        {
            this.reader = reader;
            this.tcpServerConnection = tcpServerConnection;
            Thread threadWaitMessages = new Thread(WaitMessagesStart);
            threadWaitMessages.Start();
            // Named after the method two frames above the constructor. The thread stays in the
            // foreground, so it keeps the process alive until reading ends.
            threadWaitMessages.Name = "waitMessagesThread:" + new StackTrace().GetFrame(2).GetMethod(); 
        }

        public event Action onDisconnect;
        public event Action<string> onMessage;
        void WaitMessagesStart()
        {
            
            string s;
            while(tcpServerConnection.Connected == true)
            {
                s=null;
                try
                { 
                    s = reader.ReadLine();
                }
                catch (IOException)
                {
                    break;
                }
                // A null line means end of stream.
                if (s == null)
                    break;
                if(onMessage != null)
                    onMessage(s);
            }
            Log.Write(new StackFrame(0, true), "waitMessagesThreadExit");
            // Raised on this thread for every way the loop ends.
            if (onDisconnect != null)
                onDisconnect();
        }
    }
}
