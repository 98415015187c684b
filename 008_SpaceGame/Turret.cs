/*
 * Runs a fixed enemy gun that turns toward the player and fires when it has a clear view and is
 * roughly aimed. Each Update remembers the player's last visible position and turns toward it 0.5
 * degrees per update. It forgets that spot once the view is blocked and the spot lies within 100
 * pixels of the turret. Shots are queued in Game._SpritesToAdd.
 */
using System;
using System.Collections.Generic;
using SdlDotNet.Graphics.Sprites;
using SdlDotNet.Core;
using System.Drawing;
using ixroto;
using ixroto.drawing;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Graphics;

namespace SpaceGame
{
    public class Turret : SpriteObject
    {
        private PointF? _LastCheckPoint = null;
        public float _TicksToShoot = 0;

        protected float _RotateSensivity = 0.5f;

        /// <summary>
        /// Copied from Game._Player at construction, so the player must exist before any turret is
        /// created.
        /// </summary>
        private Player _Player = Game._Player;
        public Turret(int _x,int _y,Map _Map):base(_x,_y,Content._Turret,_Map)
        {
            Life = 4;
            _collidible = true;
            _RotationEnabled = true;
            AnimationCollection _Vals = Animations[ACTIONS.Default];
            _Vals.Loop = false;
        }

        public override void Update(TickEventArgs args)
        {
            Line? _Wall;            
            PointF? _PointFColl = _Map.Collision(_Player._position,_position, out _Wall);
            if (_PointFColl == null)
            {
                // The player's position is stored only while no wall blocks the line of sight.
                _LastCheckPoint = _Player._position;
            }

            if (_LastCheckPoint != null)
            {
                Follow(args,_LastCheckPoint.Value,_PointFColl == null);

                if (_PointFColl != null)
                {
                    float _Dist = ixroto.drawing.Physics.Distance(_LastCheckPoint.Value, _position);
                    // With the view blocked and the remembered spot closer than 100 pixels, the
                    // memory is cleared and the turret stops turning.
                    if (_Dist < 100)
                    {
                        _LastCheckPoint = null;
                    }
                }
            }
            UpdatePositions();
            
            base.Update(args);
        }

        protected override void Remove()
        {
            Explode();
            base.Remove();
        }

        private void Follow(TickEventArgs args,PointF _LastCheckPoint,bool _Attack)
        {
                PointF _Dir = new PointF(_LastCheckPoint.X - _position.X,     _LastCheckPoint.Y - _position.Y);
                double _Angle = (float)Math.Atan2(_Dir.Y, _Dir.X);
                float _AngleDeg = (float)(_Angle / 3.14 * 180.0);

                // Adding 180 before GetAngle makes an exact aim give 180, so values under 180 turn
                // left and all others turn right.
                float _RelativeAngle = GetAngle(_AngleDeg - this._Angle + 180);
                if (_RelativeAngle < 180)
                {
                    RotateLeft();
                }
                else
                    RotateRight();

                _TicksToShoot += args.SecondsElapsed;
                float _Max = 0.3f;
                // Fires only near the aim: an exact aim gives 180 - 180 + 25 = 25, which is under
                // 50. The cooldown must also be over 0.3 seconds and the player must be visible.
                if (
                    (GetAngle(_RelativeAngle - 180+25) < 50) 
                    && (_TicksToShoot > _Max)
                    && _Attack)
                {
                    // The remainder of the timer is kept. Time also builds up while the turret
                    // cannot attack, so the first shot after the player reappears can fire at
                    // once.
                    _TicksToShoot %= _Max;
                    Shoot();
                }
        }

        public void RotateLeft()
        {
            this._Angle -= _RotateSensivity;
        }

        public void RotateRight()
        {
            this._Angle += _RotateSensivity;
        }

        protected void Shoot()
        {
            Patron _Patron = new Patron((int)_position.X, (int)_position.Y, _Angle, Content._PatronSurface,_Map);
            _Patron._Owner = this;
            Game._SpritesToAdd.Add(_Patron);
        }

    }
}
