using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ixroto
{
    /// <summary>
    /// Peers of one application found through an IRC channel and reached over UDP. Each peer says
    /// its UDP port in the channel when it joins and again when another user joins; its host is the
    /// one IRC shows. The events are raised on the IRC and UDP reading threads.
    /// </summary>
    public class UDPIRCNetwork : IDisposable
    {
        public event Action<UDPNode> onUdpUserJoin;
        public event Action<UDPNode> onUdpUserLeave;
        public event Action<UDPNode, byte[]> onUdpReceived;
        public event Action<IrcUser, string> onMessage;
        public event Action onConnected;
        public event Action onDisconnect;

        private const string Announcement = "\u0001UDPNODE ";
        private IrcConnection irc;
        private UdpClient udpClient;
        private int localPort;
        private string appName;
        private Dictionary<string, UDPNode> nodes = new Dictionary<string, UDPNode>();
        // Each node's host, resolved once when it joins.
        private Dictionary<UDPNode, IPAddress[]> addresses = new Dictionary<UDPNode, IPAddress[]>();
        private bool disposed;

        public UDPIRCNetwork(string ircHost, int ircPort, int localPort, string channel, string appName, string nick)
        {
            this.localPort = localPort;
            this.appName = appName;
            udpClient = new UdpClient(localPort);
            Thread receiveThread = new Thread(ReceiveUdp) { Name = "udpReceive", IsBackground = true };
            receiveThread.Start();

            irc = new IrcConnection(ircHost, ircPort, nick, channel);
            irc.onJoined += Joined;
            irc.onUserJoin += user => Announce();
            irc.onUserLeave += UserLeft;
            irc.onMessage += Message;
            irc.onDisconnect += () => { if (onDisconnect != null) onDisconnect(); };
        }

        public bool isConnected { get { return irc.isJoined; } }

        public void SendMessage(string text)
        {
            irc.Send(text);
        }

        public void sendMessageToAll(MemoryStream stream)
        {
            foreach (UDPNode node in Nodes()) node.Send(stream);
        }

        public void disconnect()
        {
            irc.disconnect();
        }

        public void Dispose()
        {
            disconnect();
            disposed = true;
            udpClient.Close();
        }

        private UDPNode[] Nodes()
        {
            lock (nodes) return nodes.Values.ToArray();
        }

        private void Joined()
        {
            Announce();
            if (onConnected != null) onConnected();
        }

        private void Announce()
        {
            irc.Send(Announcement + appName + " " + localPort + "\u0001");
        }

        private void Message(User user, string text)
        {
            if (!text.StartsWith(Announcement))
            {
                if (onMessage != null) onMessage(new IrcUser { name = user.name, hostName = user.hostName, clientId = user.user }, text);
                return;
            }
            // "\u0001UDPNODE appName port\u0001": the application's name may hold spaces.
            string said = text.Substring(Announcement.Length).TrimEnd('\u0001');
            int space = said.LastIndexOf(' ');
            int port;
            if (space < 0 || said.Substring(0, space) != appName || !int.TryParse(said.Substring(space + 1), out port)) return;

            UDPNode node;
            lock (nodes)
            {
                if (nodes.ContainsKey(user.name)) return;
                IrcUser peer = new IrcUser { name = user.name, hostName = user.hostName, port = port, clientId = user.user, appName = appName };
                node = new UDPNode(udpClient, peer, user.hostName + ":" + port);
                nodes[user.name] = node;
                addresses[node] = Dns.GetHostAddresses(user.hostName);
            }
            DLog.Write(new StackFrame(0, true), "udp node joined", node);
            if (onUdpUserJoin != null) onUdpUserJoin(node);
        }

        private void UserLeft(User user)
        {
            UDPNode node;
            lock (nodes)
            {
                if (!nodes.TryGetValue(user.name, out node)) return;
                nodes.Remove(user.name);
                addresses.Remove(node);
            }
            DLog.Write(new StackFrame(0, true), "udp node left", node);
            node.CallUdpLeave();
            if (onUdpUserLeave != null) onUdpUserLeave(node);
        }

        /// <summary>
        /// A datagram counts when it comes from a known peer's address and port.
        /// </summary>
        private void ReceiveUdp()
        {
            while (!disposed)
            {
                IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                byte[] buffer;
                try
                {
                    buffer = udpClient.Receive(ref remote);
                }
                catch (SocketException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    continue;
                }
                UDPNode node;
                lock (nodes)
                    node = addresses.FirstOrDefault(a => a.Key.port == remote.Port && a.Value.Contains(remote.Address)).Key;
                if (node == null) continue;
                node.CallUdpReceive(buffer);
                if (onUdpReceived != null) onUdpReceived(node, buffer);
            }
        }
    }
}
