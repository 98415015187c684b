/*
 * Runs one round on a map image: the map's file is resolved under the menu's root folder and
 * loaded as the background. Green pixels on a 5-pixel grid become spawn points. One local player
 * is placed at a random spawn. Each tick, Update redraws the background, advances and draws the
 * players, then applies keyboard and mouse input to the local player. Start must run before
 * Update, since Update uses the background and the player it creates.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using SdlDotNet.Input; using ixroto.drawing; using SdlDotNet.Graphics; using System.Drawing; using SdlDotNet.Core; using ConsoleApplication9.Properties; using System.IO;
namespace ConsoleApplication9
{
  class Game
  {
    public static float _SecondsElapsed;
    public static Color _Finish = Color.FromArgb(0, 0, 255);
    Color _StartPlace = Color.FromArgb(0, 150, 0);
    public Surface _Background;
    readonly List<LocalPlayer> _Players = new List<LocalPlayer>();

    public LocalPlayer _Player;
    List<Point> _StartPositions;
    public void Start(string _Map)
    {

      LoadMap(_Map);
      CreateLocalPlayer();
    }

    private void LoadMap(string _mapName)
    {
      // A trailing separator is added so the prefix test below matches only whole folder names,
      // not a sibling folder whose name begins the same way.
      string _Root = Path.GetFullPath(string.IsNullOrEmpty(Menu._RootDir) ? "." : Menu._RootDir);
      if (!_Root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        _Root += Path.DirectorySeparatorChar;
      string _MapFile = Path.GetFullPath(Path.Combine(_Root, _mapName));
      if (!_MapFile.StartsWith(_Root, StringComparison.OrdinalIgnoreCase) || !File.Exists(_MapFile))
        throw new Exception();

      this._Background = new Surface(_MapFile);

      _StartPositions = new List<Point>();
      // Only every fifth pixel in each direction is sampled; an 800x600 map gives 160x120 = 19200
      // checks.
      for (int y = 0; y < _Background.Height; y += 5)
      {
        for (int x = 0; x < _Background.Width; x += 5)
        {
          Point _Point = new Point(x, y);
          Color _Color = _Background.GetPixel(_Point);
          if (_Color == _StartPlace)
          {
            _StartPositions.Add(_Point);
          }
        }
      }
    }

    public void Update(object sender, TickEventArgs e)
    {
      // The background is blitted first because players draw over it and their collision tests
      // read colours back from the screen.
      Video.Screen.Blit(_Background);
      _SecondsElapsed = e.SecondsElapsed;
      // Long gaps, such as after map loading, are replaced by about one 60 Hz frame so a stall
      // cannot move a player far through walls.
      if (_SecondsElapsed > 0.1f)
        _SecondsElapsed = 0.017f;
      foreach (LocalPlayer _Player in _Players)
      {
        _Player.Update();
        _Player.Draw(Video.Screen);
      }
     
      if (Keyboard.IsKeyPressed(Key.A))
      {
        _Player.RotateLeft();
      }
      if (Keyboard.IsKeyPressed(Key.D))
      {
        _Player.RotateRight();
      }
      if (Keyboard.IsKeyPressed(Key.W))
      {
        _Player.MoveUp();
      }
      int x = Mouse.MousePositionChange.X;
      _Player.Rotate(x);
    }

    private void CreateLocalPlayer()
    {
      _Player = new LocalPlayer();
      // A map with no spawn pixel leaves the list empty, so the index lookup throws.
      int _StartIndex = new Random().Next(0, _StartPositions.Count);
      _Player._pos = _StartPositions[_StartIndex];
      _Player._Nick = Settings.Default._Nick;
      _Players.Add(_Player);
    }
  }
}
