/*
 * Extends GameEngine with networking over UDPIRCNetwork. connect creates the network, hooks its
 * events and the chat panel, and prepares a 20 ms timer that starts only once the network reports
 * a connection. Each tick broadcasts the local player's position and angle, and each local shot is
 * broadcast as well. Joining users become NetworkPlayer objects in gameObjects and are removed
 * again when their node leaves, while chat lines travel both ways through the ChatPannel.
 * Callbacks that touch the window or panels are queued on a dispatcher at ApplicationIdle
 * priority.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


using ixroto;
using System.Net.NetworkInformation;
using LevelEditor;

namespace SpaceGame
{
    public class NetworkGame : GameEngine
    {
        UDPIRCNetwork udpNetwork;
        DispatcherTimer netTimer;
        String nick;
        int localPort;
        ChatPannel chatPannel;
        public NetworkGame(Window1 window, ChatPannel chatPannel, MapContainer mapContainer)
            : base(window, mapContainer)
        {
            this.chatPannel = chatPannel;
        }

        protected override void onShoot(Vector lookAt)
        {
            base.onShoot(lookAt);

            // connect must have run first, or a shot throws UEXP; a network that exists but is not
            // yet connected just skips the broadcast.
            if (udpNetwork == null) throw new UEXP();
            if (udpNetwork.isConnected)
            {
                MemoryStream mem = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(mem);
                writer.Write((byte)PacketType.Shoot);
                // Shoot packet: a type byte, then each direction component scaled into a signed
                // byte. X = 0.5 is written as 63, and NetworkPlayer.readShoot turns it back into
                // 63/127 ≈ 0.496.
                writer.Write((sbyte)(lookAt.X * 127));
                writer.Write((sbyte)(lookAt.Y * 127));

                udpNetwork.sendMessageToAll(mem);
            }
        }
        void netTimer_Tick(object sender, EventArgs e)
        {
            SendPositions();
        }

        void SendPositions()
        {
            MemoryStream mem = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(mem);

            // Move packet layout read by NetworkPlayer: a type byte, then X and Y as 16-bit
            // integers truncated toward zero, then the angle field, which the receiver reads back
            // with ReadByte.
            writer.Write((byte)(PacketType.Move));
            writer.Write((short)localPlayer.position.X);
            writer.Write((short)localPlayer.position.Y);
            writer.Write(DConvert.Angle((int)localPlayer.Angle));
            udpNetwork.sendMessageToAll(mem);
        }
        
        public void connect()
        {
            connect("127.0.0.1", 6667);
        }

        public void connect(string ircIp, int ircPort)
        {
            // Random.Next(1000) yields 0 to 999, so the local port falls in 15000–15999 and the
            // nick in guest0–guest99. Both are locals handed to the full overload, which stores
            // them.
            int localPort = 15000 + new Random().Next(1000);
            String nick = "guest" + new Random().Next(100);
            connect(ircIp, ircPort, localPort, "#test1", "SpaceGame", nick);
        }

        public void connect(string ircIp, int ircPort, int localPort, string channel, string appName, string nick)
        {
            this.nick = nick;
            this.localPort = localPort;
            // A game connects once; a second call throws.
            if (udpNetwork != null) throw new Exception();
            udpNetwork = new UDPIRCNetwork(ircIp, ircPort, localPort, channel, appName, nick);
            udpNetwork.onMessage += new Action<IrcUser, string>(udpNetwork_onMessage);
            udpNetwork.onUdpUserJoin += new Action<UDPNode>(udpNetwork_onUdpUserJoin);
            udpNetwork.onConnected += new Action(udpNetwork_onConnected);
            udpNetwork.onDisconnect += new Action(udpNetwork_onDisconnect);

            netTimer = new DispatcherTimer();
            netTimer.Interval = TimeSpan.FromMilliseconds(20);
            netTimer.Tick += new EventHandler(netTimer_Tick);
            chatPannel.onCommand += new Action<string>(chatPannel_onCommand);
        }

        void chatPannel_onCommand(string text)
        {
            chatPannel.AppendText(nick + ":" + text);
            udpNetwork.SendMessage(text);
        }

        void udpNetwork_onMessage(IrcUser user, string message)
        {
            string appended = user.name + ":" + message;
            chatPannel.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action<string>(chatPannel.AppendText), appended);
        }

        void udpNetwork_onDisconnect()
        {
            DLog.Write(new System.Diagnostics.StackFrame(0, true), "IRC disconnected!!!!!!!!!!!");
            // Closing the window triggers Window1.OnClosed, which calls disconnect.
            window.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(window.Close));
        }

        void udpNetwork_onConnected()
        {
            netTimer.Start();
        }

        public override void Update(Stopwatch timer)
        {
            base.Update(timer);
        }

        void udpNetwork_onUdpUserJoin(UDPNode udpNode)
        {
            // Our own join is recognised by nick and ignored; another node claiming our local port
            // throws.
            if (udpNode.name != nick)
            {
                if (udpNode.port == localPort) throw new Exception();
                window.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action<UDPNode>(NewPlayer), udpNode);
            }
        }

        void NewPlayer(UDPNode udpNode)
        {
            Panel panel = window.gameCanvas;
            // A remote player starts at (0, 0) and is only placed where it belongs once its first
            // Move packet arrives.
            NetworkPlayer remotePlayer = new NetworkPlayer(panel, new Point(), map, udpNode);
            remotePlayer.onLeave += new Action<NetworkPlayer>(player_onLeave);
            gameObjects.Add(remotePlayer);
        }

        void player_onLeave(NetworkPlayer player)
        {
            removePlayer(player);
        }

        void removePlayer(Player player)
        {
            gameObjects.Remove(player);
        }

        internal void disconnect()
        {
            udpNetwork.disconnect();
        }

        public override void Dispose()
        {
            netTimer.Stop();
            base.Dispose();
        }
    }
}
