/*
 * Runs a walking enemy that patrols along the ground and shoots at the player when no map wall
 * lies between them. Each Update first checks line of sight through Map.Collision, then probes
 * straight down for ground to apply gravity, probes just ahead to turn around at edges, and moves.
 * New shots go into Game._SpritesToAdd, so they are drawn from the next tick.
 */
using System;
using System.Collections.Generic;
using SdlDotNet.Graphics.Sprites;
using SdlDotNet.Core;
using System.Drawing;
using ixroto.drawing;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;

namespace SpaceGame
{
    public class Tropper : GameObject
    {
        public enum WalkDirection{WalkLeft,WalkRight}

        public float _TicksToShoot = 0;

        /// <summary>
        /// Copied from Game._Player at construction, so the player must be loaded before any
        /// trooper is made.
        /// </summary>
        private Player _Player = Game._Player;
        public  WalkDirection _WalkDirection = WalkDirection.WalkLeft;

        public float _WalkSpeed = 0.5f;
        private  float _FallDelta = 0.5f;

        public Tropper(int _x,int _y,Map _Map):base(_x,_y,Content._Tropper,_Map)
        {
            Life = 4;
            _collidible = true;
            AnimationCollection _Vals = Animations[ACTIONS.Default];
            _Vals.Loop = false;
        }

        public override void Update(TickEventArgs args)
        {
            Line? _Wall;
            // A null result means the line from the player to the trooper crosses no wall, so it
            // can shoot.
            PointF? _PointFColl = _Map.Collision(_Player._position, _position, out _Wall);
            if (_PointFColl == null)
            {
                Shoot(args);
            }

            UpdateGravitation();
            base.Update(args);
        }

        public override int GetRadius()
        {
            return 40;
        }

        protected override void Remove()
        {
            Explode();
            base.Remove();
        }

        private void UpdateGravitation()
        {
            // The ground probe runs vertically from 20 pixels above to 20 pixels below the
            // trooper's position.
            PointF _FirstGround = new PointF(_position.X, _position.Y - 20);
            PointF _SecondGround = new PointF(_position.X, _position.Y + 20);
            Line? _Wall = null;
            PointF? _PointColl = _Map.Collision(_FirstGround, _SecondGround,out _Wall);
            if (_PointColl != null)
            {
                _position = (PointF)_PointColl;
            }

            // The ground result is handed to both helpers: gravity uses it to land or fall, and
            // the AI then looks for ground ahead.
            UpdateGravitationCollision(_PointColl);
            UpdateAi(_PointColl);

            // Vertical speed is applied after walking, and the screen position subtracts the
            // sprite centre and adds the map offset.
            _position.Y += _positionDelta.Y;
            X = (int)_position.X - _CX + _Map.X;
            Y = (int)_position.Y - _CY + _Map.Y;
        }

        private void UpdateAi(PointF? _PointFColl)
        {
            int _Sign;
            if (_WalkDirection == WalkDirection.WalkLeft) 
                _Sign = -1; else
                _Sign = 1;
            PointF _FirstGround = new PointF(_position.X + _Sign * 5, _position.Y - 20);
            PointF _SecondGround = new PointF(_position.X + _Sign * 5, _position.Y + 20);
            Line? _Wall = null;
            PointF? _PointColl = _Map.Collision(_FirstGround, _SecondGround,out _Wall);
            
            // No ground 5 pixels ahead in the walking direction means an edge, so the trooper
            // reverses; it then always walks one step of _WalkSpeed.
            if (_PointColl == null)
            {
                if (WalkDirection.WalkLeft == _WalkDirection) _WalkDirection = WalkDirection.WalkRight; else
                    if (WalkDirection.WalkRight == _WalkDirection) _WalkDirection = WalkDirection.WalkLeft;
            }

            if (_WalkDirection == WalkDirection.WalkLeft)
            {
                WalkLeft();
            }
            else
                WalkRight();
        }

        private void WalkRight()
        {
            _position.X += _WalkSpeed;
        }

        private void WalkLeft()
        {
            _position.X -= _WalkSpeed;
        }

        private void UpdateGravitationCollision(PointF? _PointFColl)
        {
            if (_PointFColl == null)
            {
                // With no ground, vertical speed grows by 0.5 each update, so Y moves 0.5, then
                // 1.0, then 1.5, for 3.0 in total after three falling updates.
                _positionDelta.Y += _FallDelta;
            }
            else
            {
                // On landing, the trooper is set 1 pixel above the hit point and its vertical
                // speed is reset to zero.
                _position = new PointF(_PointFColl.Value.X, _PointFColl.Value.Y - 1);
                _positionDelta = new PointF();
            }
        }

        protected void Shoot(TickEventArgs args)
        {
            PointF _Direction = new PointF(_Player._position.X - _position.X, _Player._position.Y - _position.Y);
            double _Angle = (float)Math.Atan2(_Direction.Y, _Direction.X);
            // The aim angle comes from atan2 of the vector to the player, turned into degrees with
            // 3.14 as the divisor.
            this._Angle = (float)(_Angle / 3.14 * 180.0);

                // Elapsed seconds build up, and a shot fires once they exceed 0.3. The modulo
                // keeps the remainder, so 0.25 plus 0.1 gives 0.35, which fires and leaves 0.05.
                _TicksToShoot += args.SecondsElapsed;
                float _Max = 0.3f;
                if (_TicksToShoot > _Max)
                {
                    _TicksToShoot %= _Max;

                    Patron _Patron = new Patron((int)_position.X, (int)_position.Y, this._Angle, Content._PatronSurface, _Map);                    
                    _Patron._Owner = this;
                    Game._SpritesToAdd.Add(_Patron);
                }
        }
    }
}
