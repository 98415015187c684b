using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using SdlDotNet.Graphics;
using SdlDotNet.Core;
using SdlDotNet.Graphics.Sprites;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ixroto;
using System.IO;
using SdlDotNet.Input;

namespace ConsoleApplication19 {
	class Program {
		static void Main(string[] args) {
			new Menu();
		}
	}


	class Menu {
		enum GameState {
			GameOver,
			Alive,
		}
		const int _Port = 5300;
		bool _Connected = true;
		Game _Game;
		public static string _RootDir;
		GameState _GameState = GameState.GameOver;
		TextSprite _TextSprite;
		bool _isClient = false;
		public Menu() {
			_RootDir =  Path.GetFullPath("../../../");
			// The font path is built from the directory three levels above the working directory,
			// so arial.ttf must sit there.
			SdlDotNet.Graphics.Font font = new SdlDotNet.Graphics.Font(_RootDir + "\\arial.ttf", 50);
			_TextSprite = new TextSprite(font);
			// Blocks on console input and on connecting or accepting before any window opens. The
			// listener thread already runs when the video mode is set.
			InitializeNetwork();
			Video.SetVideoMode(800, 600);
			Events.Tick += new EventHandler<TickEventArgs>(Events_Tick);
			Events.Run();
		}

	

		/// <summary>
		/// Runs on the tick thread or, for the peer's Alive packet, on the listener thread: the lock
		/// keeps a tick from seeing the game half built.
		/// </summary>
		void LoadGame() {
			lock (this) {
				Video.Screen.Fill(Color.Black);

				_Game = new Game();
				_Game._isClient = _isClient;
				_Game.Load();
				// Only the local player's death raises this. The remote player's death arrives as a
				// GameOver packet instead.
				_Game._Player._onDead += new Action<Game.Player>(Player__onDead);
				// Alive only once the game is built, since the tick and listener threads use it then.
				_GameState = GameState.Alive;
			}
		}

		void Player__onDead(Game.Player obj) {
			// Tells the peer before ending the round locally, so both sides stop together.
			_Sender.Send(new byte[] { (byte)PacketType.GameOver });
			GameOver();
		}
		
		void InitializeNetwork() {
			DConsole.WriteLine("Server:1", ConsoleColor.Red);
			DConsole.WriteLine("Client:2", ConsoleColor.Blue);		
			var line = Console.ReadLine();
			TcpClient _TcpClient = null;
			if(line == "2") {
				_isClient = true;
				Console.Write("IP address(empty = localhost):");
				var _IPAddress = Console.ReadLine();
				if (_IPAddress.Length == 0) _IPAddress = "localhost";
				_TcpClient = new TcpClient();
				_TcpClient.Connect(_IPAddress, _Port);
			}
			else {
				Console.WriteLine("Waiting For Connection");
				TcpListener _TcpListener = new TcpListener(IPAddress.Any, _Port);
				_TcpListener.Start();
				_TcpClient = _TcpListener.AcceptTcpClient();
			}

			var _Listener = new Listener { _TcpClient = _TcpClient};
			_Listener._onReceive += new Listener.OnReceive(Listener__onReceive);
			_Listener.onRemoteSocketClosedConnection += new Action<Listener>(Listener_onRemoteSocketClosedConnection);
			var _ListenerThread = new Thread(_Listener.start);
			// Background, so closing the window ends the process.
			_ListenerThread.IsBackground = true;
			_ListenerThread.Start();

			_Sender = new Sender {
				_TcpClient = _TcpClient,
			};
		}


		void Listener_onRemoteSocketClosedConnection(Listener obj) {
			_Connected = false;
		}

		/// <summary>
		/// Runs on the listener thread, not the tick thread. The first byte is the packet type, and
		/// the bytes after it depend on that type.
		/// </summary>
		void Listener__onReceive(byte[] _data) {
			MemoryStream _MemoryStream = new MemoryStream(_data);
			try {
				BinaryReader _BinaryReader = new BinaryReader(_MemoryStream);
				PacketType _PacketType = (PacketType)_BinaryReader.ReadByte();
				PointF _Position = new PointF();

				if (_PacketType == PacketType.PositionPacket) {
					// Position packets that arrive before LoadGame creates _Game are ignored here.
					if (_GameState ==  GameState.Alive) {

                        // Coordinates and angle travel as whole Int16 values, so fractions are
                        // dropped. A sent x of 123.8 arrives as 123.
                        _Position.X = _BinaryReader.ReadInt16();
						_Position.Y = _BinaryReader.ReadInt16();
						float _Angle = _BinaryReader.ReadInt16();

						_Game._RemotePlayer._x = _Position.X;
						_Game._RemotePlayer._y = _Position.Y;
						_Game._RemotePlayer._Angle = _Angle;
					
					} else Console.WriteLine("Warning G");
				}
				else if (_PacketType == PacketType.GameOver) {
					GameOver();
				}
				else if (_PacketType == PacketType.Alive) {
					LoadGame();
				} else Debugger.Break();
			}
			finally {
				if (_MemoryStream != null) _MemoryStream.Dispose();
			}
		}

		void GameOver() {
			_GameState = GameState.GameOver;
		}

		/// <summary>
		/// Runs once per SDL tick. The screen is not cleared between frames, so trails stay drawn
		/// until LoadGame fills it black.
		/// </summary>
		private void Events_Tick(object sender, TickEventArgs e) {
			lock (this) {
				if (_Connected) {
					if (_GameState == GameState.Alive) {
						_Game.Update(sender, e);
						SendMessage(e);
					}
					else if (_GameState == GameState.GameOver) {
						_TextSprite.Text = "Game Over!";
						Video.Screen.Blit(_TextSprite, new Point(200, 100));
						// Space restarts the round here and, through the Alive packet, on the peer.
						if (Keyboard.IsKeyPressed(Key.Space)) {
							_Sender.Send(new byte[] { (byte)PacketType.Alive });
							LoadGame();
						}
					}
				}
				else {
					_TextSprite.Text = "Remote player disconnected!";
					Video.Screen.Blit(_TextSprite, new Point(100, 100));
				}
				Video.Screen.Update();
			}
		}

		float _SendSecondsElapsed = 0;
		/// <summary>
		/// This interval is far shorter than a frame, so in practice a position packet goes out on
		/// every tick.
		/// </summary>
		float _SendInterval = 0.0001f;

		private void SendMessage(TickEventArgs e) {
			_SendSecondsElapsed += e.SecondsElapsed;
			if (_SendSecondsElapsed > _SendInterval) {
				// Keeps the overshoot past the interval, so the send schedule does not drift.
				_SendSecondsElapsed %= _SendInterval;

				// position packet
				using (MemoryStream _MemoryStream = new MemoryStream()) {
					BinaryWriter _BinaryWriter = new BinaryWriter(_MemoryStream);
					// The packet is 1 type byte plus three Int16 values, 7 bytes in all, and it
					// goes out with length prefix 7.
					_BinaryWriter.Write((byte)PacketType.PositionPacket);
					_BinaryWriter.Write((short)_Game._Player._x);
					_BinaryWriter.Write((short)_Game._Player._y);
					_BinaryWriter.Write((short)_Game._Player._Angle);

					_Sender.Send(_MemoryStream.ToArray());
				}
			}
		}
		/// <summary>
		/// These byte values are the wire format. Both peers must use the same numbers.
		/// </summary>
		public enum PacketType : byte {
			PositionPacket = 5,
			GameOver = 9,
			Alive = 45,
		}

		class Listener {
			public TcpClient _TcpClient;
			public delegate void OnReceive(byte[] _data);
			public event OnReceive _onReceive;
			public event Action<Listener> onRemoteSocketClosedConnection;

			/// <summary>
			/// Each message is framed as one length byte followed by that many payload bytes. The
			/// loop polls every 10 ms until the socket reports it is disconnected, or the peer has
			/// closed it: readable with nothing to read.
			/// </summary>
			public void start() {
				while (_TcpClient.Connected) {
					if (_TcpClient.Available > 0) {
						var _SizeBuffer = new byte[1];
						var _Size = _TcpClient.Client.Receive(_SizeBuffer, 1, SocketFlags.None);
						if (_Size != 1) Debugger.Break();
						var _Buffer = new byte[_SizeBuffer[0]];
						var _Received = _TcpClient.Client.Receive(_Buffer, _SizeBuffer[0], SocketFlags.None);
						// The payload can come in more than one segment: reading goes on until it is
						// whole or the peer closes.
						for (int _Read = 1; _Received < _Buffer.Length && _Read > 0; _Received += _Read)
							_Read = _TcpClient.Client.Receive(_Buffer, _Received, _Buffer.Length - _Received, SocketFlags.None);
						if (_Received != _SizeBuffer[0]) Debugger.Break();
						if (_onReceive != null) _onReceive(_Buffer);
					}
					else if (_TcpClient.Client.Poll(0, SelectMode.SelectRead) && _TcpClient.Available == 0) break;
					Thread.Sleep(10);
				}
				if (onRemoteSocketClosedConnection != null) onRemoteSocketClosedConnection(this);
			}
		}


		class Sender {
			public TcpClient _TcpClient;
			public void Send(byte[] _buffer) {
				byte[] lengthBuffer;
				if (_TcpClient.Connected) {
					try {
						// The length is sent as a single byte, so a payload must be at most 255
						// bytes. Longer lengths wrap modulo 256.
						lengthBuffer = new byte[] { (byte)_buffer.Length };
						if (_TcpClient.Client.Send(lengthBuffer) != lengthBuffer.Length) Debugger.Break();
						if (_TcpClient.Client.Send(_buffer) != _buffer.Length) Debugger.Break();
					}
					catch (SocketException ex) {
						Console.WriteLine(ex.Message);
					}
				}
			}
		}
		Sender _Sender;


	}
}
