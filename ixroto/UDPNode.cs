/*
 * A chat user paired with a shared UdpClient, used to exchange datagrams with that user. The
 * constructor copies the user's identity fields, and Send addresses every datagram to the copied
 * hostName and port. Other code in the assembly calls CallUdpReceive and CallUdpLeave to raise the
 * receive and leave events for subscribers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace ixroto {
	public class UDPNode : IrcUser {
		UdpClient udpClient;
		public String keyName = null;
		
		public event Action <byte []> onUdpReceive;
		public event Action onUdpLeave;
		
		public UDPNode (UdpClient udpClient, IrcUser user, String keyName) {
			copyFrom (user);
			this.keyName = keyName;
			this.udpClient = udpClient;
		}
		void copyFrom(IrcUser user) {
			name = user.name;
			hostName = user.hostName;
			port = user.port;
			clientId = user.clientId;
			appName = user.appName;
		}
	
		public int Send (byte [] buffer, int size) {
			// Returns the byte count reported by UdpClient.Send.
			return udpClient.Send (buffer, size, hostName, port);
		}
		public int Send (MemoryStream memStream) {
			// ToArray copies the whole stream content, whatever its Position.
			byte [] data = memStream.ToArray ();
			return Send (data, data.Length);			
		}
		public override string ToString () {
			// For example, hostName "peer" and port 4000 give "peer:4000".
			return hostName + ":" + port;
		}
		internal void CallUdpReceive (byte [] buffer) {
			if (onUdpReceive != null) onUdpReceive (buffer);
		}
		internal void CallUdpLeave () {
			if (onUdpLeave != null) onUdpLeave ();
		}
	}
}
