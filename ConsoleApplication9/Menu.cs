/*
 * Links the game to a TCP relay and drives it from the SDL tick loop. One connection is shared by
 * a listener thread and a sender. Each tick, queued packets are dispatched: the server assigns
 * this client an id and sends the map list, and other clients send nicknames, positions,
 * departures and map changes. Remote players live in an array indexed by sender id. Once a map
 * list arrives, each tick sends positions at a fixed rate, advances to the next map on a win, and
 * draws the local game, then the remote ships, then presents the frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Net.Sockets;
using ixroto.drawing;
using SdlDotNet;
using SdlDotNet.Core;
using SdlDotNet.Input;
using SdlDotNet.Graphics;
using ixroto.Tcp;
using ixroto;
using Server;
using System.Net;
using ConsoleApplication9.Properties;
using System.Diagnostics;

namespace ConsoleApplication9
{
  class Menu
  {
    private enum GameStatus
    {
      paused,
      started,
    }
    /// <summary>
    /// Seconds between position packets, giving at most 20 per second.
    /// </summary>
    const float _SendInterval = 0.05f;

    GameStatus _GameStatus = GameStatus.paused;
    public RemotePlayer[] _RemotePlayers = new RemotePlayer[255];
    public static string _RootDir;
    Game _Game;
    int? _ID;
    Sender _Sender;
    float _SendSecondsElapsed;

    Listener _Listener;
    public void Start()
    {
      // The root is three folders above the working directory, and map paths are resolved against
      // it.
      _RootDir = Path.GetFullPath("../../../");
      Directory.SetCurrentDirectory(_RootDir);

      if (Settings.Default._Nick.Length == 0)
        Settings.Default._Nick = Dns.GetHostName();

      InitializeNetwork();
      Video.SetVideoMode(800, 600);
      Events.Tick += new EventHandler<TickEventArgs>(Update);
      // Runs the event loop; the code after this line in Start does not run until the loop ends.
      Events.Run();
    }

    void InitializeNetwork()
    {
      TcpClient _TcpClient = new TcpClient(Settings.Default._Ip, 5300);
      _Listener = new Listener();
      _Listener._TcpClient = _TcpClient;
      Thread thread = new Thread(_Listener.start);
      thread.Name = "Listener";
      thread.Start();

      _Sender = new Sender();
      _Sender._TcpClient = _TcpClient;
      // Announces this nickname to everyone; the null target omits the sendTo header.
      SendNick(null);
    }
    string[] _Maps;

    int _MapIndex;

    #region Sends
    void SendNick(byte? _SendTo)
    {
      using (MemoryStream _MemoryStream = new MemoryStream())
      {
        BinaryWriter _BinaryWriter = new BinaryWriter(_MemoryStream);
        // Addressed packets begin with a sendTo type byte and the target id, then carry the normal
        // packet.
        if (_SendTo != null)
        {
          _BinaryWriter.Write((byte)PacketType.sendTo);
          _BinaryWriter.Write((byte)_SendTo);
        }
        _BinaryWriter.Write((byte)PacketType.nick);
        // BinaryWriter length-prefixes the string, which matches ReadString on the receiving side.
        _BinaryWriter.Write(Settings.Default._Nick);

        _Sender.Send(_MemoryStream.ToArray());
      }
    }
    #endregion

    void onReceive(byte[] _data)
    {
      using (MemoryStream _MemoryStream = new MemoryStream(_data))
      {
        BinaryReader _BinaryReader = new BinaryReader(_MemoryStream);

        // Every incoming packet begins with the sender's id byte and then a packet type byte.
        int senderId = _BinaryReader.ReadByte();
        PacketType commandType = (PacketType)_BinaryReader.ReadByte();
        if (senderId == Server.Server._Serverid)
        {
          #region Server
          switch (commandType)
          {
            case PacketType.playerid:
              {
                _ID = _BinaryReader.ReadByte();
                DConsole.WriteLine("ID Received:" + _ID);
              }
              break;
            case PacketType.map:
              {
                if (_GameStatus == GameStatus.started)
                  Debugger.Break();

                string _maps = _BinaryReader.ReadString();
                // Map names arrive as a single comma-separated string.
                _Maps = _maps.Split(',');
                NewGame();
              }
              break;
          }
          #endregion
        }
        else
        {
          if (_ID != null && senderId == _ID)
            Debugger.Break();

          #region Game Packets
          switch (commandType)
          {
            case PacketType.possitions:
              {
                RemotePlayer _RemotePlayer = CreateOrGetPlayer(senderId);
                // Positions arrive as three Int16 values, matching what SendPositions writes.
                _RemotePlayer._pos.X = _BinaryReader.ReadInt16();
                _RemotePlayer._pos.Y = _BinaryReader.ReadInt16();
                _RemotePlayer.angle = _BinaryReader.ReadInt16();
              }
              break;
            case PacketType.PlayerLeaved:
              {
                // Clearing the slot stops the ship being drawn; a later packet from the same id
                // creates a fresh player.
                _RemotePlayers[senderId] = null;
                DConsole.WriteLine("Player Leaved " + senderId);
              }
              break;
            case PacketType.nick:
              {
                RemotePlayer _RemotePlayer = CreateOrGetPlayer(senderId);
                _RemotePlayer._Nick = _BinaryReader.ReadString();
              }
              break;
            case PacketType.map:
              // A map packet from another client means they won, so this client moves on to the
              // next map too.
              NewGame();
              break;
          }
          #endregion
        }
      }
    }

    private void NewGame()
    {
      // The index is advanced before use, so with maps "a,b,c" the first game loads "b" and later
      // ones cycle c, a, b.
      _MapIndex++;
      if (_MapIndex == _Maps.Length)
        _MapIndex = 0;

      _Game = new Game();
      _Game.Start(_Maps[_MapIndex]);
      _GameStatus = GameStatus.started;
    }

    private RemotePlayer CreateOrGetPlayer(int _SenderId)
    {
      RemotePlayer _RemotePlayer = _RemotePlayers[_SenderId];
      if (_RemotePlayer == null)
      {
        _RemotePlayer = _RemotePlayers[_SenderId] = new RemotePlayer();
        // On first sight of a new id, this client's nickname is sent only to that player, so
        // newcomers learn names without a broadcast.
        SendNick((byte)_SenderId);
        DConsole.WriteLine("PlayerJoined:" + _SenderId);
      }
      return _RemotePlayer;
    }

    void onRemoteSocketClosedConnection()
    {
      Thread.CurrentThread.Abort();
    }

    void Update(object sender, TickEventArgs e)
    {
      // Packets are drained on the game thread, so all state changes happen here and not on the
      // listener thread.
      List<byte[]> _Messages = _Listener.GetMessages();
      foreach (byte[] _Data in _Messages)
        onReceive(_Data);

      if (!_Listener._Connected)
      {
        onRemoteSocketClosedConnection();
      }

      switch (_GameStatus)
      {
        case GameStatus.paused:
          break;
        case GameStatus.started:
          SendPositions(e);
          if (_Game._Player._IsWin)
          {
            // The next map is started locally, and then a bare map packet tells the others to
            // advance.
            NewGame();
            using (MemoryStream _MemoryStream = new MemoryStream())
            {
              BinaryWriter _BinaryWriter = new BinaryWriter(_MemoryStream);
              _BinaryWriter.Write((byte)PacketType.map);
              _Sender.Send(_MemoryStream.ToArray());
            }
          }
          _Game.Update(sender, e);

          // Remote ships are drawn after Game.Update, which blits the background, so they appear
          // on top.
          for (int i = 0; i < _RemotePlayers.Length; i++)
          {
            RemotePlayer _RemotePlayer = _RemotePlayers[i];
            if (_RemotePlayer != null)
            {
              _RemotePlayer.Draw(Video.Screen);
            }
          }
          Video.Screen.Update();

          break;
      }
    }



    private void SendPositions(TickEventArgs e)
    {
      _SendSecondsElapsed += e.SecondsElapsed;
      if (_SendSecondsElapsed > _SendInterval)
      {
        // The remainder is kept so the rate does not drift, e.g. 0.03 + 0.03 = 0.06 sends and
        // keeps 0.01.
        _SendSecondsElapsed %= _SendInterval;
        using (MemoryStream _MemoryStream = new MemoryStream())
        {
          BinaryWriter _BinaryWriter = new BinaryWriter(_MemoryStream);
          _BinaryWriter.Write((byte)PacketType.possitions);
          // Coordinates and angle are truncated to whole numbers for the wire.
          _BinaryWriter.Write((short)_Game._Player._x);
          _BinaryWriter.Write((short)_Game._Player._y);
          _BinaryWriter.Write((short)_Game._Player._Angle);

          _Sender.Send(_MemoryStream.ToArray());
        }
      }
    }
  }
}
