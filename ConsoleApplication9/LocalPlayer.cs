/*
 * Moves and steers the player's own ship. Thrust adds to a velocity that is integrated each frame,
 * then damped. Collisions are found by reading the screen colour under the ship's position: wall
 * grey bounces it back and finish blue marks a win. Headings are kept in degrees within [0, 360).
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Drawing; using SdlDotNet.Graphics; using ixroto.drawing; using SdlDotNet.Input; using SdlDotNet.Core; using SdlDotNet.Graphics.Primitives; using System.Collections;
namespace ConsoleApplication9
{
	class LocalPlayer:Sprite
	{
		public float _x { get { return _pos.X; } set { _pos.X = value; } }
		public float _y { get { return _pos.Y; } set { _pos.Y = value; } }
		public float _Angle { get { return angle; } set { angle = GetAngle(value); } }
		public float _Radians { get { return _Angle / 180 * 3.14f; } }
    public static float GetAngle(float value) 
    {
      // Works for inputs from -360 upward, e.g. -3 becomes 357 and 363 becomes 3.
      return (value + 360) % 360;
    }
    public float _speedVelocity = 5;
    public Color _WallColor = Color.FromArgb(50,50,50);



    PointF _OldPos;
    PointF _SpeedDelta;
    TimeSpan _TimeSpan = TimeSpan.FromSeconds(3);
    DateTime _TimeStarted;

    public LocalPlayer()
		{
      _TimeStarted = DateTime.Now;
		}

    public bool _IsWin;
		public virtual void Update()
		{
      float secondsElapsed = Game._SecondsElapsed;
      PointF deltaSpeed = Physics.Mul(_SpeedDelta, secondsElapsed);
      _pos = Physics.Add(_pos, deltaSpeed);
      // Speed is damped by 2% per frame, not per second.
      _SpeedDelta = Physics.Mul(_SpeedDelta, 0.98f);
      CheckCollisions();
      // This is saved only after the collision check, so a wall hit reverts to the last position
      // that did not hit a wall.
      _OldPos = _pos;
		}

    private void CheckCollisions()
    {
      PointF _NewPos = _pos;
      // Positions off screen skip the pixel read entirely.
      if (_NewPos.X > Video.Screen.Width || _NewPos.X < 0 || _NewPos.Y < 0 || _NewPos.Y > Video.Screen.Height)
      {
        return;
      }
      Color _Pixel = Video.Screen.GetPixel(new Point((int)_NewPos.X, (int)_NewPos.Y));
      if (_Pixel == _WallColor)
      {
        _pos = _OldPos;
        // Bounce: the velocity reverses and halves, e.g. (10, 0) becomes (-5, 0).
        _SpeedDelta = Physics.Mul(_SpeedDelta, -0.5f);
      }
      else if (_Pixel == Game._Finish)
      {
        _IsWin = true;
      }
    }
		public void RotateLeft()
		{
			_Angle -= _AngleDelta;
		}
		public void RotateRight()
		{
			_Angle += _AngleDelta;
		}
    const float _AngleDelta = 3;
		public void MoveUp()
		{
      // Thrust is ignored for three seconds after the player is created.
      if ((DateTime.Now - _TimeStarted) > _TimeSpan)
      {
        float _Distance = Physics.Distance(_SpeedDelta);
        // The pitch rises with speed; the cast truncates first, so a speed of 2.7 gives 2 * 30 +
        // 37 = 97 Hz.
        Console.Beep((int)_Distance * 30 + 37, 1);
        PointF _Acceleration = Physics.Rotate(new PointF(_speedVelocity, 0), _Angle);
        _SpeedDelta = Physics.Add(_SpeedDelta, _Acceleration);
      }
		}
    public void Rotate(int x)
    {
      // Takes the horizontal mouse movement in pixels as degrees of turn.
      _Angle += x;
    }
	}
}
