/*
 * Relays traffic for one connected TCP peer among all peers held in a shared array indexed by peer
 * id. Start needs _Clients and _id set first: it starts a listener thread named with the id, then
 * sends the peer its id and the map list. Update, called from the server loop, drains received
 * messages and routes each one either to one target peer or to every other peer, prefixing the
 * sender's id. Once the listener reports disconnection, the slot is cleared and the others are
 * told.
 */
using ixroto;
using ixroto.Tcp;
using System;
using System.Net.Sockets;
using System.Threading;
using System.IO;

namespace Server
{
    class Client
    {
        private Listener _Listener;
        private Sender _Sender;
        /// <summary>
        /// Shared with the server and every other client; a null slot means no peer at that id.
        /// </summary>
        public Client[] _Clients;
        public int _id;

        public void Start(TcpClient _TcpClient)
        {
            _Sender = new Sender();
            _Sender._TcpClient = _TcpClient;

            _Listener = new Listener();
            _Listener._TcpClient = _TcpClient;
            Thread _ListenerThread = new Thread(_Listener.start) { Name = "_Client:"+_id };
            _ListenerThread.Start();


            SendID();
            SendMapFileName();
        }

        void SendMapFileName ()
        {
            using (var _Stream = new MemoryStream ()) {
                BinaryWriter _BinaryWriter = new BinaryWriter (_Stream);

                // The header is the server id then the packet type; the names follow as one
                // comma-joined, length-prefixed string.
                _BinaryWriter.Write ((byte)Server._Serverid);
                _BinaryWriter.Write ((byte) PacketType.map);
                String _FileNames = String.Join (",", Server._Files);
                _BinaryWriter.Write (_FileNames);

                Send (_Stream.ToArray ());
            }

        }
        void SendID()
        {
            using (var _Stream = new MemoryStream())
            {
                BinaryWriter _BinaryWriter = new BinaryWriter(_Stream);

                _BinaryWriter.Write((byte)(Server._Serverid));
                _BinaryWriter.Write((byte)PacketType.playerid);
                _BinaryWriter.Write((byte)_id);

                Send(_Stream.ToArray());
            }
        }
        public void Send(byte[] _buffer)
        {
            _Sender.Send(_buffer);
        }

        void onRemoteSocketClosedConnection()
        {
           // Clearing the slot keeps the server loop from calling Update on this client again.
           _Clients[_id] = null;
            DConsole.WriteLine("Client Disconected");
            SendToAll(new byte[] { (byte)PacketType.PlayerLeaved });
        }

        void onReceive(byte[] _data)
        {
            if (_data == null || _data.Length == 0) return;
            if (_data[0] == (byte)PacketType.sendTo)//for character to character message
            {
                // Byte 1 is the target id; e.g. [sendTo, 3, a, b] becomes [senderId, a, b], sent
                // only to client 3 with the type byte dropped.
                if (_data.Length < 2 || _data[1] >= _Clients.Length) return;
                byte[] _Packet = new byte[_data.Length - 1];
                Buffer.BlockCopy(_data, 2, _Packet, 1, _data.Length - 2);
                _Packet[0] = (byte)_id;
                if (_Clients[_data[1]] != null) _Clients[_data[1]].Send(_Packet);
            }
            else
            {
                SendToAll(_data);
            }
        }
     
        void SendToAll(byte[] _data)
        {
            // E.g. [x, y] becomes [id, x, y], delivered to every other live client but never back
            // to the sender.
            byte[] _Packet = new byte[_data.Length + 1];

            _Packet[0]=(byte)_id;
            Buffer.BlockCopy(_data, 0, _Packet, 1, _data.Length);
            foreach (Client _Client in _Clients) if (_Client != null && _Client != this) _Client.Send(_Packet);
        }
        public void Update()
        {
            var packets = _Listener.GetMessages();
            foreach (var m in packets)
            {
                onReceive(m);
            }
            if (!_Listener._Connected) onRemoteSocketClosedConnection();
        }


    }

}
