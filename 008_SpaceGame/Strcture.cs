/*
 * Game entities for a 2D space shooter built on SDL.NET sprites, IrrKlang 3D sound and SDL.NET
 * particles. SpriteObject keeps a world position in pixels and, on each position update, maps it
 * to the screen through the Map offset, picks a rotation frame from the angle and moves its sound.
 * GameObject adds damped linear and angular velocity. SpaceShip adds thrust, wall bounces and an
 * exhaust, and Player, Bot and Patron build input, chasing and projectile behaviour on top of it.
 * Objects share static Game state: new shots and explosions are queued in _SpritesToAdd and
 * removals in _SpritesToRemove.
 */
using ixroto;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Graphics.Sprites;
using SdlDotNet.Input;
using System;
using System.Collections.Generic;
using System.Drawing;
using SdlDotNet.Particles;
using SdlDotNet.Particles.Emitters;
using System.Diagnostics;

namespace SpaceGame
{
    class Program 
    {
        static void Main(string[] args)
        {
            Game game = new Game();
           

            // Load runs before Run, so whatever Load prepares is in place when the game loop
            // starts.
            game.Load();
            game.Run();
        }
    }

    /// <summary>
    /// Keys of the animations that SpriteObject reads.
    /// </summary>
    public static class ACTIONS
    {
        public const string Default = "Default";
    }

    /// <summary>
    /// Base for every positioned sprite: _position is the world centre in pixels, and
    /// UpdatePositions turns it into screen X/Y using the Map's camera offset.
    /// </summary>
    public abstract class SpriteObject : AnimatedSprite
    {
        // angle is measured in degrees, not radians
        protected float angle;

        StackTrace _StackTrace;

        /// <summary>
        /// Patron only damages objects with this flag set; both GameObject constructors set it to
        /// true.
        /// </summary>
        public bool _collidible = false;

        /// <summary>
        /// Frame count of the Default animation; UpdatePositions spreads 360 degrees over these
        /// frames.
        /// </summary>
        protected int _Frames;
        protected Map _Map;
        public PointF _position;
        protected bool _RotationEnabled = false;

        /// <summary>
        /// Starts at 100; Bot lowers it to 1.
        /// </summary>
        int _Life = 100;


        public float _Radians
        {
            // Uses 3.14 for pi, so 90 degrees gives 1.57.
            get { return _Angle / 180f * 3.14f; }
        }

        public float _Angle
        {
            get { return angle; }
            set { angle = GetAngle(value); }
        }


        public int _CX
        {
            get
            {
                return Width / 2;
            }
        }
        public int _CY
        {
            get
            {
                return Height / 2;
            }
        }

        public IrrKlang.ISound _ISound;

        /// <summary>
        /// Example: position (500,300), a 64x64 sprite and Map offset (-200,-100) give screen X =
        /// 500-32-200 = 268 and Y = 300-32-100 = 168.
        /// </summary>
        protected virtual void UpdatePositions()
        {

            UpdateSound();
            //update on screen position with parameters for camera position
            base.X = (int)_position.X - _CX + _Map.X;
            base.Y = (int)_position.Y - _CY + _Map.Y;

            // If object rotationed enabled
            if (_RotationEnabled)
            {
                // Angle 90 with 36 frames gives frame 9; angles kept in [0,360) map to frames 0 to
                // _Frames-1.
                int _Frame = (int)(_Angle / 360 * _Frames);
                base.Frame = _Frame;
            }
        }

        private void UpdateSound()
        {
            if (_ISound != null)
            {
                // Sound positions use one sound unit per metre.
                IrrKlang.Vector3D _Pos = new IrrKlang.Vector3D( _position.X / GameObject._PixelsPerMeter, _position.Y/GameObject._PixelsPerMeter, 0);
                _ISound.Position = _Pos;
            }
        }

        public SpriteObject(int _X, int _Y, float _Angle, SurfaceCollection _SurfaceCollection, Map _Map)
            : base(_SurfaceCollection, new Point())
        {
            // Expects the surface collection to provide an animation under the Default key.
            _Frames = Animations["Default"].Count;

            this._Angle = _Angle;
            this._Map = _Map;

            base.Z = 1;

            _position = new PointF(_X, _Y);
            // This is a virtual call, so subclass overrides run here before the subclass
            // constructor bodies do; SpaceShip's override depends on its field-initialized
            // emitter.
            UpdatePositions();
        }
        public SpriteObject(int _X, int _Y, SurfaceCollection _SurfaceCollection, Map _Map)
            : this(_X, _Y, 0f, _SurfaceCollection, _Map) { }

        /// <summary>
        /// Gets the specialized raidus for the shpirte
        /// </summary>
        public virtual int GetRadius()
        {
            // A 40x20 sprite gives radius 20; Patron uses this as the hit circle.
            return Math.Max(_CX, _CY);
        }

        public int Life
        {
            get { return _Life; }
            set 
            {
                // Handlers run before the new value is stored, so reading Life inside them gives
                // the old value.
                if(OnLifeChanged != null)
                    OnLifeChanged(this);
                _Life = value;
                // Only values below zero remove the object; zero keeps it alive.
                if (_Life < 0)
                {
                    Remove();
                }
            }
        }

        public event Action<SpriteObject> OnLifeChanged;
        /// <summary>
        /// Queues the sprite in _SpritesToRemove instead of taking it out of the collection,
        /// disposes it and stops its sound; it breaks into an attached debugger if the sprite is
        /// not in _SpriteCollection.
        /// </summary>
        protected virtual void Remove()
        {
            bool _contains = Game._SpriteCollection.Contains(this);
            if(!_contains) Debugger.Break();
            Game._SpritesToRemove.Add(this);
            Dispose(false);
            if (_ISound != null)
                _ISound.Stop();
            _StackTrace = new StackTrace(true);
            
        }




        public static float GetAngle(float value)
        {
            // For inputs from -360 upward the result is in [0,360): -30 becomes 330 and 370
            // becomes 10.
            return (value + 360) % 360;
        }

        public void Explode()
        {
            Explode(_position);
        }

        
        /// <summary>
        /// Plays the explosion sound at the position converted to metres, audible up to 10 units
        /// away, and creates an orange-to-red burst emitter on Game._ParticleSystem that is not
        /// kept afterwards.
        /// </summary>
        public static void Explode(PointF _position)
        {
            IrrKlang.ISound _S = Game._ISoundEngine.Play3D(Content._ISoundShipExp, _position.X / GameObject._PixelsPerMeter, _position.Y / GameObject._PixelsPerMeter, 0, false, false, true);
            _S.MaxDistance = 10;
            ParticleRectangleEmitter particles = new ParticleRectangleEmitter(Game._ParticleSystem, new SizeF(2, 2), new SizeF(5, 2));

            particles.X = _position.X;
            particles.Y = _position.Y;
            particles.ColorMax = Color.Orange;
            particles.ColorMin = Color.Red;
            particles.Life = 10;

            particles.Frequency = 100000;
            particles.LifeMin = 5;
            particles.LifeMax = 20;

            particles.LifeFullMin = 5;
            particles.LifeFullMax = 5;

            particles.SpeedMin = 8;
            particles.SpeedMax = 20;
        }
    }

    /// <summary>
    /// Adds velocity (_positionDelta) and angular velocity (_angleDelta), both of which decay on
    /// every position update.
    /// </summary>
    public abstract class GameObject : SpriteObject
    {
        protected float _angleDelta;
        /// <summary>
        /// Position before the last move; collision checks sweep the segment from here to
        /// _position.
        /// </summary>
        protected PointF _oldPossition;
        protected PointF _positionDelta;
        /// <summary>
        /// Velocity is multiplied by this on each update: at 0.97, ten updates leave about 0.74 of
        /// the speed. Patron sets it to 1 so it does not slow down.
        /// </summary>
        protected float _speedSlowing = 0.97f;
        // 1m = 100 pix.
        public const float _PixelsPerMeter = 100;


        public GameObject(int _X, int _Y, float _Angle, SurfaceCollection _SurfaceCollection, Map _Map)
            : base(_X, _Y, _Angle, _SurfaceCollection, _Map)
        {
            _collidible = true;
            this._Angle = _Angle;
            this._Map = _Map;

            base.Z = 1;

            // Starts at the spawn point, so the first collision sweep has zero length.
            _oldPossition = new PointF(_X, _Y);
        }
        public GameObject(int _X, int _Y, SurfaceCollection _SurfaceCollection, Map _Map)
            : this(_X, _Y, 0f, _SurfaceCollection, _Map) { }

        protected override void UpdatePositions()
        {
            // Angular velocity is damped before it is applied: a delta of 1 adds 0.93 degrees this
            // update.
            _angleDelta *= 0.93f;
            _Angle += _angleDelta;


            _positionDelta.X *= _speedSlowing;
            _positionDelta.Y *= _speedSlowing;
            // The old position is saved before moving so UpdateCollisions can test the segment
            // just travelled.
            _oldPossition = _position;
            _position.X += _positionDelta.X;
            _position.Y += _positionDelta.Y;
            
            base.UpdatePositions();
        }

        /// <summary>
        /// Centres the view on the ship, shifted by the mouse offset from the screen centre after
        /// Physics.Mul with factor 2. Example: ship (1000,800), screen centre (400,300) and a
        /// scaled offset of (200,0) give Map (-800,-500), so the ship is drawn 200 pixels left of
        /// centre.
        /// </summary>
        protected void UpdateCamera()
        {
            Point _MousePos = Mouse.MousePosition;

            PointF _MousePos2 = new PointF(_MousePos.X - Game._SCX, _MousePos.Y - Game._SCY);
            _MousePos2 = ixroto.drawing.Physics.Mul(_MousePos2, 2);

            _Map.X = (int)(-_position.X + Game._SCX - _MousePos2.X);
            _Map.Y = (int)(-_position.Y + Game._SCY - _MousePos2.Y);

            // Particles are emitted at world coordinates, so they get the same offset as the map.
            ParticleRectangle._OffsetX = _Map.X;
            ParticleRectangle._OffsetY = _Map.Y;

            this.UpdateListener(_MousePos2);
        }

        private void UpdateListener(PointF _pos)
        {
            // Places the listener at the world point under the screen centre (ship plus scaled
            // mouse offset), in metres, facing along z.
            IrrKlang.Vector3D _Pos = new IrrKlang.Vector3D( (_position.X + _pos.X) / _PixelsPerMeter, (_position.Y + _pos.Y) / _PixelsPerMeter, 0);
            Game._ISoundEngine.SetListenerPosition(_Pos, new IrrKlang.Vector3D(0, 0, 1));
        }


    }

    public class SpaceShip : GameObject
    {
        /// <summary>
        /// Thrust added per MoveUp call. If MoveUp is held, speed settles where v = 0.97(v+0.7),
        /// about 22.6 pixels per update.
        /// </summary>
        protected float _moveSensivity = 0.7f;

        protected float _rotationSensivity = 0.3f;
        /// <summary>
        /// Replaced in CreateEmiter, but it has to exist already because the base constructor calls
        /// the overridden UpdatePositions.
        /// </summary>
        ParticleRectangleEmitter _ParticleRectangleEmitter = new ParticleRectangleEmitter();



        public SpaceShip(int _X, int _Y, SurfaceCollection _SurfaceCollection, Map _Map)
            : base(_X, _Y, _SurfaceCollection, _Map)
        {
            CreateEmiter();
            _RotationEnabled = true;
            // Adds itself straight to _SpriteCollection, unlike shots, which go through
            // _SpritesToAdd.
            Game._SpriteCollection.Add(this);
        }

        public void CreateEmiter()
        {
            _ParticleRectangleEmitter = new ParticleRectangleEmitter(Game._ParticleSystem);

            _ParticleRectangleEmitter.Frequency = 20000;

            _ParticleRectangleEmitter.LifeFullMin = 20;
            _ParticleRectangleEmitter.LifeFullMax = 50;

            _ParticleRectangleEmitter.LifeMin = 10;
            _ParticleRectangleEmitter.LifeMax =  30;

            _ParticleRectangleEmitter.ColorMin = Color.DarkBlue;
            _ParticleRectangleEmitter.ColorMax = Color.LightBlue;

            _ParticleRectangleEmitter.SpeedMin = 1;
            _ParticleRectangleEmitter.SpeedMax = 4;

            _ParticleRectangleEmitter.MaxSize = new SizeF( 5, 5);
            _ParticleRectangleEmitter.MinSize = new SizeF( 1, 1);
        }

        /// <summary>
        /// Engine pitch follows the distance moved in the previous update: 20 pixels gives playback
        /// speed 2.
        /// </summary>
        public override void Update(TickEventArgs args)
        {

            if (_ISound != null)
            {
                //check speed
                float _Distance = ixroto.drawing.Physics.Distance(_oldPossition, _position);

                _ISound.PlaybackSpeed = (_Distance / 20) + 1;
               
            }
            
            UpdatePositions();
            UpdateCollisions();

            // MoveUp sets the flag before this Update runs (Player and Bot call it first), so the
            // exhaust emits only during the update in which thrust was applied.
            _IsMoveUP = false;
            base.Update(args);

        }



        protected void Shoot()
        {
            // The shot spawns at the ship centre with the ship's heading; _Owner stops it from
            // hitting its own shooter.
            Patron _Patron = new Patron((int)_position.X, (int)_position.Y, _Angle, Content._PatronSurface, _Map);
            _Patron._Owner = this;
            Game._SpritesToAdd.Add(_Patron);
        }

        protected void UpdateCollisions()
        {
            Line? _Line;
            PointF? _CollisionPosition = _Map.Collision(_position, _oldPossition, out _Line);

            if (_CollisionPosition != null)
            {
                // Reflects the velocity off the wall line and puts the ship back where it was, so
                // it bounces off instead of passing through. A hit is expected to report its line.
                PointF _NewPos = ixroto.drawing.Physics.Reflect(_positionDelta, (Line)_Line);

                _positionDelta = _NewPos;
                _position = _oldPossition;
            }
        }

        bool _IsMoveUP;
        protected virtual void MoveUp()
        {
            _IsMoveUP = true;
            // The angle is truncated to whole degrees before the direction is built.
            Vector _Vector = Vector.FromDirection((int)_Angle, _moveSensivity);       // create vector for given angle with a given lenght
            _positionDelta.X += _Vector.X;
            _positionDelta.Y += _Vector.Y;

            
        }

        protected virtual void MoveDown()
        {
            Vector _Vector = Vector.FromDirection((int)_Angle, -_moveSensivity);       
            _positionDelta.X += _Vector.X;
            _positionDelta.Y += _Vector.Y;
        }
        protected virtual void RotateLeft()
        {
            // Changes angular velocity, not the angle. Held down, the turn settles at d =
            // 0.93(d+0.3), about 4 degrees per update.
            _angleDelta -=  _rotationSensivity;
        }
        protected virtual void RotateRight()
        {
           _angleDelta  += _rotationSensivity;
        }

        protected override void Remove()
        {
            // The exhaust is switched off before the explosion so no trail stays behind the
            // removed ship.
            _ParticleRectangleEmitter.Emitting = false;
            Explode(_position);
            base.Remove();
            
        }

        protected override void UpdatePositions()
        {
            _ParticleRectangleEmitter.X = _position.X;
            _ParticleRectangleEmitter.Y = _position.Y;
            // The exhaust points backwards from the heading (pi added) and spreads 1 radian to
            // either side.
            _ParticleRectangleEmitter.DirectionMin = _Radians + 3.14f - 1;
            _ParticleRectangleEmitter.DirectionMax = _Radians + 3.14f + 1;
            _ParticleRectangleEmitter.Emitting = _IsMoveUP;

            

            base.UpdatePositions();
        }

    }


    public class Bot : SpaceShip
    {
        /// <summary>
        /// Taken from Game._Player when the Bot is constructed.
        /// </summary>
        Player _Player = Game._Player;

        /// <summary>
        /// Last place the player was seen; null means the bot has no target and only drifts.
        /// </summary>
        PointF? _LastCheckPoint;

        /// <summary>
        /// Seconds accumulated toward the next shot.
        /// </summary>
        public float _TicksToShoot;

        public Bot(int _X, int _Y, SurfaceCollection _SurfaceCollection, Map _Map)
            : base(_X, _Y, _SurfaceCollection, _Map)
        {
            _ISound = Game._ISoundEngine.Play3D(Content._ISoundBotFly, 0, 0, 0, true, false, true);
            _ISound.Volume = 0.5f;
            Life = 1;
            _moveSensivity = 0.5f;
        }

        public override void Update(TickEventArgs args)
        {

            Line? _Line;



            // Line of sight holds when the map reports no wall between the player and the bot.
            PointF? _WallHit = _Map.Collision(_Player._position, _position, out _Line);
            bool inLineOfSight = _WallHit == null;
            if (inLineOfSight == true)
            {
                _LastCheckPoint = _Player._position;
            }
            if (_LastCheckPoint != null)
            {
                Follow(args, _LastCheckPoint.Value, inLineOfSight);
                if (inLineOfSight == false)
                {
                    float _D = ixroto.drawing.Physics.Distance(_LastCheckPoint.Value, _position);
                    // With no line of sight, the bot goes to the last sighting and forgets it once
                    // it is within 100 pixels.
                    if (_D < 100) _LastCheckPoint = null;
                }
            }


            base.Update(args);
        }

        /// <summary>
        /// Steers toward the point, thrusts on every call and fires only while attacking and
        /// roughly facing the target.
        /// </summary>
        private void Follow(TickEventArgs args, PointF _LastCheckPoint, bool _Attack)
        {
            PointF _D = new PointF(_LastCheckPoint.X - _position.X, _LastCheckPoint.Y - _position.Y);
            double _Rad = (float)Math.Atan2(_D.Y, _D.X);

            // Converts with 3.14 to match _Radians.
            float _Angle = (float)((_Rad / 3.14) * 180);
            float _DiffAngle = _Angle - this._Angle;
            
            // After adding 180 and normalising, values under 180 mean the target lies at a smaller
            // angle: a raw difference of -30 becomes 150 and turns left, and +30 becomes 210 and
            // turns right.
            _DiffAngle = SpriteObject.GetAngle(_DiffAngle + 180);


            if (_DiffAngle < 180) RotateLeft();
            else RotateRight();

            _TicksToShoot += args.SecondsElapsed;

            float _TimeToShoot = 0.3f;

            // Fires when the raw difference is within 25 degrees: 10 becomes 190 above, then
            // 190-180+25 = 35, which is below 50.
            if (SpriteObject.GetAngle(_DiffAngle - 180 + 25) < 50 && _TicksToShoot > _TimeToShoot && _Attack)
            {
                // Keeps the remainder, so 0.35 seconds becomes 0.05 and the timing stays regular.
                _TicksToShoot %= _TimeToShoot;
                Shoot();
            }

            MoveUp();
        }

    }


    /// <summary>
    /// Plain data for a map layout, one list per kind of placed element; only this class carries
    /// [Serializable].
    /// </summary>
    [Serializable]
    public class MapContainer
    {
        public List<STropper> STroppers;
        public List<SPolygon> SPolygons;
        public List<SImage> SImages;
        public List<SBot> SBots;
        public List<SPosition> SPositions;
        public List<STurret> STurrets;

        
    }

    public class SBot
    {
        public int _x;
        public int _y;
    }

    public class STropper
    {
        public int _x;
        public int _y;
    }

    public class STurret
    {
        public int _x;
        public int _y;
    }

    public class SPosition
    {
        public int _x;
        public int _y;
    }

    /// <summary>
    /// A polygon given by its points, plus a path string.
    /// </summary>
    public class SPolygon
    {
        public string _path;
        public List<SPoint> SPoints;
    }

    

    public class SImage
    {
        public string _path;
        public double _x;
        public double _y;
        public double _width;
        public double _height;
    }

    public class SPoint
    {
        public int _x;
        public int _y;
    }



    public class Player : SpaceShip
    {

        /// <summary>
        /// A primary-button press fires one shot for each press event.
        /// </summary>
        public override void Update(MouseButtonEventArgs args)
        {
            if (args.Button == MouseButton.PrimaryButton && args.ButtonPressed == true)
            {
                Shoot();
            }
            base.Update(args);
        }

        /// <summary>
        /// Keys are checked independently, so holding W and S together cancels thrust.
        /// </summary>
        public void UpdateKeyboard()
        {
            if (Keyboard.IsKeyPressed(Key.W) == true)
            {
                MoveUp();
            }
            if (Keyboard.IsKeyPressed(Key.S) == true)
            {
                MoveDown();
            }
            if (Keyboard.IsKeyPressed(Key.D) == true)
            {
                RotateRight();
            }
            if (Keyboard.IsKeyPressed(Key.A) == true)
            {
                RotateLeft();
            }
        }

        public override void Update(TickEventArgs args)
        {
            // Input comes before base.Update so thrust and rotation apply in this update. The
            // camera uses the position from before this update's move.
            UpdateKeyboard();
            UpdateCamera();

            base.Update(args);
        }

        public Player(int _X, int _Y, SurfaceCollection _SurfaceCollection, Map _Map)
            : base(_X, _Y, _SurfaceCollection, _Map)
        {
            _ISound = Game._ISoundEngine.Play3D(Content._ISoundSourceFly, 0, 0, 0, true, false, true);
            _ISound.Volume = 0.5f;
        }

    }




    /// <summary>
    /// Projectile that flies in a straight line for up to 5 seconds and explodes on a wall or a
    /// collidible ship.
    /// </summary>
    public class Patron : GameObject
    {

        public SpriteObject _Owner;
        /// <summary>
        /// Initial speed in pixels per update. It stays constant because _speedSlowing is 1.
        /// </summary>
        public float _moveSensivity = 50;

        Stopwatch _Stopwatch = new Stopwatch();

        public Patron(int _X, int _Y, float _Angle, SurfaceCollection _SurfaceCollection, Map _Map)
            : base(_X, _Y, _Angle, _SurfaceCollection, _Map)
        {
            _ISound = Game._ISoundEngine.Play3D(Content._ISoundPatronFly, _X, _Y, 0, true, false, true);
            // Shot sound at the spawn point in metres; it is not kept.
            Game._ISoundEngine.Play3D(Content._ISoundPatronShoot, _X / _PixelsPerMeter, _Y / _PixelsPerMeter, 0, false, false, true);
            _speedSlowing = 1;
            _RotationEnabled = true;
            Vector _Vector = Vector.FromDirection((int)_Angle, _moveSensivity);

            _positionDelta.X += _Vector.X;
            _positionDelta.Y += _Vector.Y;

            _Stopwatch.Start();
        }

        public override void Update(TickEventArgs args)
        {
            UpdatePositions();
            UpdateCollisions();
            // Expires 5000 ms after construction.
            if (_Stopwatch.ElapsedMilliseconds > 5000) Remove();
            base.Update(args);
        }

        /// <summary>
        /// A wall hit places an Explossion sprite at the contact point. Otherwise every
        /// SpriteObject in _SpriteCollection gets a hit test; removal only queues the sprite, so
        /// the collection is not changed during this loop.
        /// </summary>
        protected void UpdateCollisions()
        {
            Line? _Line;
            PointF? _CollisionPosition = _Map.Collision(_position, _oldPossition, out _Line);

            if (_CollisionPosition != null)
            {
                Explode((int)_CollisionPosition.Value.X, (int)_CollisionPosition.Value.Y);
                Remove();
            }
            else
            {
                foreach (Sprite _Sprite in Game._SpriteCollection)
                {
                    if (_Sprite is SpriteObject)
                    {
                        SpriteObject _SpriteObject = (SpriteObject)_Sprite;

                        CheckShipCollisions(_SpriteObject);
                    }

                }
            }

        }

        private void Explode()
        {
            Explode((int)_position.X, (int)_position.Y);
        }

        /// <summary>
        /// Spawns an Explossion sprite through the add queue, unlike the inherited static Explode,
        /// which plays sound and particles.
        /// </summary>
        private void Explode(int _Xpos, int _Ypos)
        {
            Explossion _Explossion = new Explossion(Content._Explossion, _Xpos, _Ypos, _Map);
            Game._SpritesToAdd.Add(_Explossion);

        }

        

        /// <summary>
        /// Swept test: the segment travelled this update is checked against the target's radius
        /// circle, so fast shots do not skip over ships. A hit costs one Life; a Patron that has
        /// not moved throws UEXP.
        /// </summary>
        private void CheckShipCollisions(SpriteObject _SpriteObject)
        {

            if (_Owner != _SpriteObject && _SpriteObject != this  && _SpriteObject._collidible)     
            {

                int _r = _SpriteObject.GetRadius();

                if (_oldPossition != _position)
                {
                    bool _CheckLineCircleCollision = ixroto.drawing.Physics.CircleLineCollision(_SpriteObject._position, _r, _oldPossition, _position);
                    if(_CheckLineCircleCollision)
                    {
                        _SpriteObject.Life--;

                        Explode();
                        Remove();
                    
                    }
                }
                else throw new UEXP();

            }
        }

         protected override void Remove()
         {
             base.Remove();
         }

       

    }






}
