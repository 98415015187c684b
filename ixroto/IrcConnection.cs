using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;

namespace ixroto
{
    /// <summary>
    /// One nick in one channel of an IRC server. The events are raised on the reading thread.
    /// </summary>
    public class IrcConnection
    {
        public event Action<string> onReceive;
        public event Action<User, string> onMessage;
        public event Action<User> onUserJoin;
        public event Action<User> onUserLeave;
        /// <summary>
        /// Raised once our own join to the channel comes back from the server.
        /// </summary>
        public event Action onJoined;
        public event Action onDisconnect;

        private TcpClient tcpClient;
        private StreamWriter writer;
        private PingThread pingThread;
        private string nick;
        private string channel;

        public IrcConnection(string host, int port, string nick, string channel)
        {
            this.nick = nick;
            this.channel = channel;
            try
            {
                tcpClient = new TcpClient(host, port);
            }
            catch (SocketException ex)
            {
                throw new NETException("Cannot connect to " + host + ":" + port + ": " + ex.Message);
            }
            NetworkStream stream = tcpClient.GetStream();
            writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
            WaitMessageThread waitMessageThread = new WaitMessageThread(tcpClient, new StreamReader(stream));
            waitMessageThread.onMessage += ReceiveLine;
            waitMessageThread.onDisconnect += Disconnected;
            Write("NICK " + nick);
            Write("USER " + nick + " 0 * :" + nick);
        }

        public bool isJoined { get; private set; }

        /// <summary>
        /// Says the text in the channel.
        /// </summary>
        public void Send(string text)
        {
            Write("PRIVMSG " + channel + " :" + text);
        }

        /// <summary>
        /// Leaves the server; onDisconnect follows when the server closes the link.
        /// A link that is already gone ends quietly.
        /// </summary>
        public void disconnect()
        {
            try
            {
                Write("QUIT :" + nick);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Write(string line)
        {
            lock (writer)
            {
                writer.WriteLine(line);
            }
        }

        /// <summary>
        /// A line is [":" prefix " "] command {" " parameter} [" :" trailing parameter].
        /// </summary>
        private void ReceiveLine(string line)
        {
            Log.Write(new StackFrame(0, true), line);
            if (onReceive != null) onReceive(line);

            string prefix = "";
            if (line.StartsWith(":"))
            {
                int space = line.IndexOf(' ');
                if (space < 0) return;
                prefix = line.Substring(1, space - 1);
                line = line.Substring(space + 1);
            }
            string trailing = "";
            int colon = line.IndexOf(" :");
            if (colon >= 0)
            {
                trailing = line.Substring(colon + 2);
                line = line.Substring(0, colon);
            }
            string[] parameters = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parameters.Length == 0) return;
            User user = ParsePrefix(prefix);

            switch (parameters[0].ToUpperInvariant())
            {
                case "PING":
                    Write("PONG :" + trailing);
                    break;
                case "001":
                    pingThread = new PingThread(tcpClient, writer, prefix);
                    Write("JOIN " + channel);
                    break;
                case "353":
                    // The names already in the channel when we join.
                    foreach (string name in trailing.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string member = name.TrimStart('@', '+', '%', '&', '~');
                        if (member != nick && onUserJoin != null) onUserJoin(new User { name = member });
                    }
                    break;
                case "JOIN":
                    if (user.name == nick)
                    {
                        isJoined = true;
                        if (onJoined != null) onJoined();
                    }
                    else if (onUserJoin != null) onUserJoin(user);
                    break;
                case "PART":
                case "QUIT":
                    if (user.name != nick && onUserLeave != null) onUserLeave(user);
                    break;
                case "PRIVMSG":
                    if (parameters.Length > 1 && parameters[1] == channel && onMessage != null) onMessage(user, trailing);
                    break;
            }
        }

        /// <summary>
        /// The sender of a line: nick!user@host.
        /// </summary>
        private static User ParsePrefix(string prefix)
        {
            User user = new User();
            int at = prefix.IndexOf('@');
            int bang = prefix.IndexOf('!');
            user.name = bang >= 0 ? prefix.Substring(0, bang) : (at >= 0 ? prefix.Substring(0, at) : prefix);
            if (bang >= 0) user.user = at > bang ? prefix.Substring(bang + 1, at - bang - 1) : prefix.Substring(bang + 1);
            if (at >= 0) user.ip = user.hostName = prefix.Substring(at + 1);
            return user;
        }

        private void Disconnected()
        {
            isJoined = false;
            if (pingThread != null) pingThread.Dispose();
            tcpClient.Close();
            if (onDisconnect != null) onDisconnect();
        }
    }
}
