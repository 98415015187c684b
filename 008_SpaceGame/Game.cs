/*
 * Sets up and runs the game. Load creates the particle system and sound engine, fills the static
 * Content fields, creates the on-screen text, opens the window and reads the XML map, which spawns
 * the player and the enemies. Run hooks the SDL tick, mouse and keyboard events and enters the
 * event loop, and every tick then draws the shared sprite collection and the particles. The static
 * collections, player and sound engine are shared with the sprite classes, which queue new sprites
 * here rather than adding them to the drawn collection directly.
 */
using System;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using System.Collections.Generic;
using SdlDotNet.Input;
using SdlDotNet.Graphics.Sprites;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using ixroto.drawing;
using SdlDotNet.Particles;
using ixroto;
using IrrKlang;

namespace SpaceGame
{
    public class Game
    {
        /// <summary>
        /// Every drawn sprite lives here, including the map and the text labels; pending additions
        /// and removals sit in the two queues below until the next tick applies them.
        /// </summary>
        public static SpriteCollection _SpriteCollection = new SpriteCollection();
        public static SpriteCollection _SpritesToAdd = new SpriteCollection();
        public static SpriteCollection _SpritesToRemove = new SpriteCollection();
        public static List<IPrimitive> _IPrimitiveCollection = new List<IPrimitive>();
        
        private Surface _background;
        public static Player _Player;

        private const string _Content = "Content";
        private const string _mapFolder = "map";
        private string _RootDirectory = Environment.CurrentDirectory;
        public string _MapName = "map.xml";
        private Map _Map;

        /// <summary>
        /// Half the current screen size, read live from Video.Screen so it follows resizes; an
        /// 800x600 window gives 400 and 300.
        /// </summary>
        public static int _SCX { get { return Video.Screen.Width / 2; } }
        public static int _SCY { get { return Video.Screen.Height / 2; } }
        public static ParticleSystem _ParticleSystem;
        public TextSprite _FpsSprite;
        public static ISoundEngine _ISoundEngine;

        public Game()
        {
        }

        /// <summary>
        /// The call order matters: LoadContent needs the sound engine, LoadText needs the loaded
        /// font, and LoadMap must run after LoadText because LoadPlayer writes the player's life to
        /// a label that LoadText creates.
        /// </summary>
        public void Load()
        {
            _ParticleSystem = new ParticleSystem();
            _ISoundEngine = new ISoundEngine();
            _ISoundEngine.SoundVolume = 0.2f;

            LoadContent();

            LoadText();
            LoadScreen();

            LoadMap();

            // Sprite tick, keyboard and mouse-button events are switched on only after every
            // sprite has been loaded.
            _SpriteCollection.EnableTickEvent();
            _SpriteCollection.EnableKeyboardEvent();
            _SpriteCollection.EnableMouseButtonEvent();
        }
        private TextSprite _TextSpritePlayerLife;
        private TextSprite _TextSpriteCompLife;

        private void LoadText()
        {            
            _FpsSprite = new TextSprite(Content._Font);
            _FpsSprite.Z = 1000;
            _SpriteCollection.Add(_FpsSprite);

            _TextSpritePlayerLife = new TextSprite(Content._Font);
            _TextSpritePlayerLife.Z = 1000;
            _TextSpritePlayerLife.X = 200;
            _SpriteCollection.Add(_TextSpritePlayerLife);

            _TextSpriteCompLife = new TextSprite(Content._Font);
            _TextSpriteCompLife.Z = 1000;
            _TextSpriteCompLife.X = 300;
            _SpriteCollection.Add(_TextSpriteCompLife);
        }




        private void LoadContent()
        {
            // Each sheet is sliced into frames of the given size, so these sizes must match the
            // tile layout of the image files.
            Content._Tropper = LoadAnimation("tropper.png", new Size(30, 30));
            Content._Turret = LoadAnimation("turret.png", new Size(80, 80));

            Content._ISoundPatronFly  = LoadSound("patronfly.wav");
            Content._ISoundPatronShoot = LoadSound("patronshoot.wav");
            Content._ISoundSourceExp = LoadSound("exp.wav");
            Content._ISoundSourceFly  = LoadSound("fly.wav");
            Content._ISoundShipExp = LoadSound("shipexp.wav");
            Content._ISoundBotFly = LoadSound("botfly.wav");

            Content._SpaceShipSurface = LoadAnimation("spaceship.png", new Size(80, 80));
            Content._PatronSurface = LoadAnimation("patron.png", new Size(40, 40));
            Content._Bot = LoadAnimation("bot.png", new Size(80, 80));
            Content._Explossion = LoadAnimation("explossion.png", new Size(177, 133));
            Content._Font = LoadFont("arial.ttf", 20);
            Content._Gaz = LoadAnimation("Gaz.png", new Size(20, 20));
        }



        /// <summary>
        /// Sounds are read from the Content folder under the working directory; _ISoundEngine must
        /// already exist, which Load ensures.
        /// </summary>
        private ISoundSource LoadSound(string _FileName)
        {
            string _Path = Path.Combine(Path.Combine(_RootDirectory, _Content), _FileName);
            ISoundSource _Source =_ISoundEngine.AddSoundSourceFromFile(_Path);
            return _Source;
        }

        private Surface LoadSurface(string _FileName)
        {
            string _Path = Path.Combine(Path.Combine(_RootDirectory, _Content), _FileName);
            Surface _Surface = new Surface(_Path);
            return _Surface;
        }

        private SdlDotNet.Graphics.Font LoadFont(string _Name, int _Size)
        {
            string _ContentFolderPath = Path.Combine(_RootDirectory, _Content);
            string _FinalPath = Path.Combine(_ContentFolderPath, _Name);
            // Only font loading checks that the file exists first and throws UEXP; the other
            // loaders leave a missing file to the constructor they call.
            if (!File.Exists(_FinalPath)) throw new UEXP();
            SdlDotNet.Graphics.Font _Font = new SdlDotNet.Graphics.Font(_FinalPath, _Size);
            return _Font;
        }

        private void LoadScreen()
        {
            // The window always starts at 800x600; only the full-screen flag comes from the saved
            // settings.
            UpdateScreen(800, 600, Properties.Settings.Default._FullScreen);
            // UpdateScreen has just created _background, so this blit draws a blank surface of the
            // same size as the window.
            Video.Screen.Blit(_background);
            Video.Screen.Update();

            Events.VideoResize += new EventHandler<VideoResizeEventArgs>(Events_VideoResize);
        }

        private void UpdateScreen(int _Width, int _Height, bool _FullScreen)
        {
            // A new background surface is made at each size change so that it matches the current
            // window.
            _background = new Surface(_Width, _Height);
            Video.SetVideoMode(_Width, _Height, true, false, _FullScreen);
        }

        /// <summary>
        /// On resize the window is rebuilt at the new size, with the full-screen flag read again
        /// from the settings.
        /// </summary>
        private void Events_VideoResize(object sender, VideoResizeEventArgs e)
        {
            UpdateScreen(e.Width, e.Height, Properties.Settings.Default._FullScreen);
        }
        

        /// <summary>
        /// SurfaceCollection.Add with a tile size cuts one sheet image into frames of that size; a
        /// 177x133 tile on the explosion sheet gives one frame per tile.
        /// </summary>
        private SurfaceCollection LoadAnimation(string _FileName,Size _Size)
        {
            string _Path = Path.Combine(Path.Combine(_RootDirectory, _Content), _FileName);
            Surface _Surface = new Surface(_Path);
            SurfaceCollection _SurfaceCollection = new SurfaceCollection();            
            _SurfaceCollection.Add(_Surface, _Size);
            return _SurfaceCollection;
        }

        private void LoadMap()
        {
            _Map = new Map();
            string _MapFolderPath = Path.Combine(_RootDirectory, Path.Combine(_Content,_mapFolder));
            // The map file is read from Content/map under the working directory, named by
            // _MapName, which defaults to map.xml.
            string _FilePath = Path.Combine(_RootDirectory, Path.Combine(_MapFolderPath, _MapName));
            MapContainer _MapContainer;
            using (FileStream _FileStream = new FileStream(_FilePath, FileMode.Open, FileAccess.Read))
                _MapContainer=(MapContainer)Map._xmlserializer.Deserialize(_FileStream);
            // A deserializer that returns null for the root aborts loading with UEXP.
            if (_MapContainer == null) throw new UEXP();
            _Map.Load(_MapFolderPath, _MapContainer);

            // The player is loaded first because Tropper and Turret copy Game._Player into a field
            // when they are constructed.
            LoadPlayer(_MapContainer);
            LoadBots(_MapContainer);
            LoadTurrets(_MapContainer);
            LoadTroppers(_MapContainer);
        }

        private void LoadTroppers(MapContainer _MapContainer)
        {
            foreach (STropper _STropper in _MapContainer.STroppers)
            {
                Tropper _Tropper = new Tropper(_STropper._x, _STropper._y, _Map);
                _SpriteCollection.Add(_Tropper);
                // All enemy types share Bot_OnLifeChanged, so the single enemy label shows the
                // life of whichever enemy changed most recently.
                _Tropper.OnLifeChanged += new Action<SpriteObject>(Bot_OnLifeChanged);
            }
        }

        private void LoadTurrets(MapContainer _MapContainer)
        {
            foreach (STurret _STurret in _MapContainer.STurrets)
            {
                Turret _Turret = new Turret(_STurret._x, _STurret._y, _Map);
                _SpriteCollection.Add(_Turret);
                _Turret.OnLifeChanged += new Action<SpriteObject>(Bot_OnLifeChanged);
            }
        }

        private void LoadBots(MapContainer _MapContainer)
        {
            foreach (SBot _SBot in _MapContainer.SBots)
            {
                Bot _Bot = new Bot(_SBot._x, _SBot._y, Content._Bot, _Map);
                // Bots are not added to _SpriteCollection here, unlike turrets and troopers.
                _Bot.OnLifeChanged += new Action<SpriteObject>(Bot_OnLifeChanged);                
            }
        }
        private void Bot_OnLifeChanged(SpriteObject _SpaceShip)
        {
            _TextSpriteCompLife.Text = _SpaceShip.Life.ToString();
        }

        /// <summary>
        /// Throws UEXP when the map has no start positions; otherwise one is picked at random, so
        /// with three positions Next(3) returns 0, 1 or 2.
        /// </summary>
        private void LoadPlayer(MapContainer _MapContainer)
        {
            if (_MapContainer.SPositions == null || _MapContainer.SPositions.Count == 0)
                throw new UEXP();
            Random _Random = new Random();
            int _PositionIndex = _Random.Next(_MapContainer.SPositions.Count);
            SPosition _SPosition = _MapContainer.SPositions[_PositionIndex];
            _Player = new Player(_SPosition._x, _SPosition._y, Content._SpaceShipSurface, _Map);
            _Player.OnLifeChanged += new Action<SpriteObject>(SpaceShip_OnLifeChanged);
            // Called once by hand so the player label shows the starting life before any change
            // event fires.
            SpaceShip_OnLifeChanged(_Player);
        }

        private void SpaceShip_OnLifeChanged(SpriteObject _SpaceShip)
        {
            // Reads the life from _Player rather than from the argument, so it only fits the
            // single player.
            _TextSpritePlayerLife.Text = _Player.Life.ToString();
        }

        public void Run()
        {
            Events.Tick += new EventHandler<TickEventArgs>(Events_Tick);
            Events.MouseMotion += new EventHandler<MouseMotionEventArgs>(Events_MouseMotion);
            Events.KeyboardDown += new EventHandler<KeyboardEventArgs>(Events_KeyboardDown);
            Events.Run();
        }

        private void Events_KeyboardDown(object sender, KeyboardEventArgs e)
        {
            if (Key.Escape == e.Key)
            {
                Events.Close();
            }
        }

        private void Events_MouseMotion(object sender, MouseMotionEventArgs e)
        {
        }

        /// <summary>
        /// Queued sprites are applied first, so patrons fired during the last updates appear in
        /// this frame and the collection stays unchanged while its sprites update. The queues are
        /// cleared afterwards so that nothing is added twice.
        /// </summary>
        private void Events_Tick(object sender, TickEventArgs e)
        {
            _SpriteCollection.Add(_SpritesToAdd);
            _SpriteCollection.Remove(_SpritesToRemove);
            _SpritesToAdd.Clear();
            _SpritesToRemove.Clear();

            _FpsSprite.Text = e.Fps.ToString();

            // Sprites are drawn before the particles, so particles appear on top of them, and
            // Screen.Update then presents the finished frame.
            Video.Screen.Blit(_SpriteCollection);

            _ParticleSystem.Update();
            _ParticleSystem.Render(Video.Screen);


            Video.Screen.Update();
        }


    }
}
