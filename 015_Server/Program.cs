using System.Net;
using System.Net.Sockets;
using ixroto;

namespace Server
{
	internal class Program
	{
		private static void Main()
		{
			Server _Server = new Server(5300);
			_Server.Start();
		}
	}

	internal class Server
	{
		private readonly int _Port;
		/// <summary>
		/// 254 in the first byte marks messages from the server rather than from a player slot.
		/// </summary>
		public static byte _Serverid = 254;

		private readonly System.Collections.Generic.List<Client> _Clients =
			new System.Collections.Generic.List<Client>();

		public Server(int _Port)
		{
			this._Port = _Port;
		}

		public void Start()
		{
			TcpListener _Listener = new TcpListener(IPAddress.Any, _Port);
			_Listener.Start();

			// The accept loop never exits, so Main blocks here for the server's lifetime.
			while (true)
			{
				TcpClient _TcpClient = _Listener.AcceptTcpClient();
				Client _Client = new Client(_TcpClient);
				_Client._Clients = _Clients;
				// The list is shared with every client's relay, so the add takes its lock.
				lock (_Clients)
					_Client._id = Arrays.putToNextFreePlace(_Client, _Clients);
				_Client.StartListen();
			}
		}
	}

	internal class Client
	{
		public System.Collections.Generic.List<Client> _Clients;
		public int _id;
		private readonly ixroto.Tcp.Listener _Listener;
		private readonly ixroto.Tcp.Sender _Sender;

		public Client(TcpClient _TcpClient)
		{
			_Sender = new ixroto.Tcp.Sender();
			_Sender._TcpClient = _TcpClient;
			_Listener = new ixroto.Tcp.Listener();
			_Listener._TcpClient = _TcpClient;
		}

		private void SendID()
		{
			using (System.IO.MemoryStream mem = new System.IO.MemoryStream())
			{
				System.IO.BinaryWriter writer = new System.IO.BinaryWriter(mem);
				// The slot message is three bytes: server id, packet type, then the slot,
				// truncated to a byte.
				writer.Write(Server._Serverid);
				writer.Write((byte) PacketType.playerid);
				writer.Write((byte) _id);
				Send(mem.ToArray());
			}
		}

		public void Send(byte[] _buffer)
		{
			_Sender.Send(_buffer);
		}

		public void StartListen()
		{
			// The handler is attached before listening starts, so no received packet is missed.
			_Listener._onReceive += Listener__onReceive;
			SendID();
			new System.Threading.Thread(_Listener.start).Start();
		}

		private void Listener__onReceive(byte[] _data)
		{
			// A relayed packet is the sender's slot byte followed by the original bytes, so a
			// 3-byte packet goes out as 4 bytes.
			byte[] buffer = new byte[_data.Length + 1];
			buffer[0] = (byte) _id;
			System.Buffer.BlockCopy(_data, 0, buffer, 1,
			                        _data.Length);
			// The loop includes the sender itself, so every player gets its own packets back. It
			// walks a copy taken under the list's lock, so a join neither changes the list during
			// the walk nor waits on a send.
			Client[] clients;
			lock (_Clients)
				clients = _Clients.ToArray();
			foreach (Client client in clients)
			{
				client.Send(buffer);
			}
		}
	}

	internal enum PacketType : byte
	{
		playerid = 89
	}
}
