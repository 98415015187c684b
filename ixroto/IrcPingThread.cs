/*
 * Keeps an IRC connection alive by sending a PING through the supplied send delegate every ten
 * seconds, on a background thread that the constructor starts. The loop ends once the TcpClient
 * reports it is disconnected or a send throws IOException; otherwise Dispose aborts the thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ixroto {
	public class IrcPingThread : IDisposable {
		private Thread pingThread;
		private TcpClient tcpClient;
		private StreamWriter writer;
		private string serverName;
		private returnDelegate<bool, string> sendMessage;

		public IrcPingThread( returnDelegate<bool, string> sendMessage, TcpClient tcpClient, StreamWriter writer, string serverName ) {
			this.sendMessage = sendMessage;
			this.serverName = serverName;
			this.tcpClient = tcpClient;
			this.writer = writer;
			this.pingThread = new Thread( PingThreadStart );
			this.pingThread.Name = "pingThread";
			// As a background thread it does not keep the process alive on exit.
			this.pingThread.IsBackground = true;
			this.pingThread.Start();
			DLog.Write( new StackFrame( 0, true ), "pingThreadStart" );
		}

		void PingThreadStart() {
			// Connected reflects the last socket operation, so a dropped link may still allow one
			// more sleep and send.
			while ( this.tcpClient.Connected ) {
				Thread.Sleep( 10000 );

				try {
					Ping( this.serverName );
				} catch ( IOException ) {
					break;
				}
			}
			DLog.Write( new StackFrame( 0, true ) );
		}

		public void Ping( string serverName ) {
			DLog.Write( new StackFrame( 0, true ), "pinging" );
			sendMessage( "PING :" + serverName );
		}

		public void Dispose() {
			DLog.Write( new StackFrame( 0, true ), "PingThreadDispose" );
			this.pingThread.Abort();
		}
	}
}
