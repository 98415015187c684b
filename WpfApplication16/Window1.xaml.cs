/*
 * Runs a chat window over a UDPIRCNetwork. Once the window loads, it sets up logging, hooks the
 * send box and creates the network with a random local port and nickname. The network's join,
 * leave and receive events are queued onto the controls' dispatchers to update the user list and
 * history. Pressing Return writes the send box text with BinaryWriter and passes the stream to
 * sendMessageToAll, and receivers read it back with ReadString. Closing the window disposes the
 * network.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;
using ixroto;
using System.Windows.Input;

namespace WpfApplication16 {
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window {
        UDPIRCNetwork udpIrcNetwork;
        List<UDPNode> clientstest = new List<UDPNode>();
        public Window1() {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(Window1_Loaded);
        }

        void Window1_Loaded(object sender, RoutedEventArgs e) {
            Log.setup();
            textBoxSend.KeyDown += new KeyEventHandler(textBoxSend_KeyDown);
            connect();
        }
        private void connect() {

            var local_host = Properties.Settings.Default.IrcIpAddress;
            // Next's upper bound is exclusive, so the port falls in 11000–11999.
            var local_port = new Random().Next(11000, 12000);

            //IRC
            var network_host = local_host;
            var network_port = 6667;
            // Next(100) yields 0–99, giving nicks such as "imguest42".
            var network_nick = "imguest" + new Random().Next(100);
            var network_password = "CHANNEL_PASSWORD";
            var network_channelName = "#test1";

            udpIrcNetwork = new UDPIRCNetwork(network_host, network_port, local_port, network_channelName, network_password, network_nick);
            udpIrcNetwork.onUdpUserJoin += new Action<UDPNode>(udpIrcNetwork_onUdpUserJoin);
            udpIrcNetwork.onUdpUserLeave += new Action<UDPNode>(udpIrcNetwork_onUdpUserLeave);
            udpIrcNetwork.onUdpReceived += new Action<UDPNode, byte[]>(udpIrcNetwork_onUdpReceived);
            // Subscribed only after udpIrcNetwork is assigned, so Dispose in Window1_Closed has an
            // object to act on.
            this.Closed += new EventHandler(Window1_Closed);
        }

        void Window1_Closed(object sender, EventArgs e) {
            udpIrcNetwork.Dispose();
        }

        void udpIrcNetwork_onUdpReceived(UDPNode node, byte[] data) {
            var stream = new MemoryStream(data);
            var reader = new BinaryReader(stream);
            // ReadString expects the length-prefixed string that BinaryWriter.Write(string)
            // produces in textBoxSend_KeyDown.
            var message = node.hostName + ":" + node.port  + "<" + node.name + ">" + reader.ReadString() +"\n";
            // BeginInvoke queues the append on the text box's dispatcher rather than touching the
            // control from the caller's thread.
            textBoxHistory.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action<string>(textBoxHistory.AppendText),message );
        }

        void udpIrcNetwork_onUdpUserLeave(UDPNode node) {
            // Removal matches by string equality, so this "name-keyName" text must be built
            // exactly as in udpIrcNetwork_onUdpUserJoin.
            listBoxUsers.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action<object>(listBoxUsers.Items.Remove), node.name + "-" + node.keyName);
        }

        void udpIrcNetwork_onUdpUserJoin(UDPNode node) {
            listBoxUsers.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new returnDelegate<int, object>(listBoxUsers.Items.Add), node.name+"-"+node.keyName);
        }

        void textBoxSend_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                var stream = new MemoryStream();
                var writer = new BinaryWriter(stream);
                writer.Write(textBoxSend.Text);
                udpIrcNetwork.sendMessageToAll(stream);
                textBoxSend.Text = "";
            }
        }
    }
}
