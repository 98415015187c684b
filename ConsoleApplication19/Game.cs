/*
 * Two triangle players are built here: a local one driven by this program and a remote one whose
 * position is set from outside, with start positions mirrored by _isClient, which must be set
 * before Load. Each tick, Update clamps the elapsed time and stores it in the static
 * _SecondsElapsed, which MoveUp reads later. It then rebuilds each player's transform, moves the
 * local player along its heading, tests the point ahead of it, and draws every player. The A and D
 * keys turn the local player.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SdlDotNet.Core;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using System.Collections;
using SdlDotNet.Input;
using ixroto.drawing;
using ixroto;

namespace ConsoleApplication19 {
	public class Game {


		public abstract class Player {
			public float _x {
				get {
					return _pos.X;
				}
				set {
					_pos.X = value;
				}
			}
			public float _y {
				get {
					return _pos.Y;
				}
				set {
					_pos.Y = value;
				}
			}
			public float _Angle {
				get {
					return angle;
				}
				set {
					angle = GetAngle(value);
				}
			}


			/// <summary>
			/// Wraps an angle into [0, 360) for inputs from -360 upward: -3 gives 357, and 363
			/// gives 3.
			/// </summary>
			public static float GetAngle(float value) {
				return (value + 360) % 360;
			}
			/// <summary>
			/// Speed along the heading. MoveUp scales it by elapsed seconds, so this is 100 px per
			/// second.
			/// </summary>
			PointF _SpeedDelta = new PointF(100, 0);
			float _AngleDelta = 3;
			/// <summary>
			/// Triangle in local coordinates, with its tip at (10, 0) pointing along the heading.
			/// </summary>
			PointF _p1 = new PointF(0, 10);
			PointF _p2 = new PointF(10, 0);
			PointF _p3 = new PointF(0, -10);
			PointF _pos;
			float angle;
			Matrix _Matrix;
			public Color _Color = Color.Blue;

			public virtual void Update() {
				float _Elapsed = Timer.SecondsElapsed;
				// Rotate prepends, so points are rotated about the origin and then moved to the
				// player's position.
				_Matrix = new Matrix(1, 0, 0, 1, _x, _y);
				_Matrix.Rotate(_Angle);
			}

			public void RotateLeft() {
				_Angle -= _AngleDelta;

			}

			public void RotateRight() {
				_Angle += _AngleDelta;
			}

		


			PointF TranslatePoint(PointF _SpeedDelta, Matrix _Matrix) {
				PointF[] _Translation = new[] { _SpeedDelta };
				_Matrix.TransformPoints(_Translation);
				return _Translation[0];
			}

			public float _Radians {
				get { return (_Angle / 180) * 3.14f; }
			}


			public void Draw(Surface _Surface) {
				PointF[] _Points = new[] { _p1, _p2, _p3 };
				_Matrix.TransformPoints(_Points);
				var _PointList = new ArrayList();
				foreach (var _Point in _Points) _PointList.Add(new Point((int)_Point.X, (int)_Point.Y));
				var _Polygon = new Polygon(_PointList);
				_Surface.Draw(_Polygon, _Color);
			}


			public class LocalPlayer : Player {
				public override void Update() {
					base.Update();
					CheckCollisions();
					MoveUp();
				}

				void MoveUp() {
					var _Elapsed = Game._SecondsElapsed;
					var _SpeedNow = _SpeedDelta.Mul(_Elapsed);
					// The scaled speed vector goes through the whole matrix, so the result is the
					// new absolute position. At angle 0, position (100, 100) and 0.017 s, this
					// gives (101.7, 100).
					_pos = TranslatePoint(_SpeedNow, _Matrix);
				}

				public event Action<Player> _onDead;
				void CheckCollisions() {
					// 12 px ahead is just past the tip at 10, so the sample falls outside the
					// player's own triangle.
					var _FrontPoint = TranslatePoint(new PointF(12, 0), _Matrix);

					// Bounds are checked first, so GetPixel only reads on-screen points.
					if(_FrontPoint.X >= Video.Screen.Width || _FrontPoint.X < 0  ||
                        _FrontPoint.Y < 0 || _FrontPoint.Y >= Video.Screen.Height) {
                        //GameOver!
                        if (_onDead != null) _onDead(this);
                        return;
                    }
					Color _Color = Video.Screen.GetPixel(new Point((int)_FrontPoint.X, (int)_FrontPoint.Y));
					{
						// Players are drawn in blue and red, so a full blue or red channel counts
						// as hitting a drawn trail or player.
						if(_Color.B==255 || _Color.R==255) {//GameOver!
							if (_onDead != null) _onDead(this);

						}
					}
				}
			}


			public class RemotePlayer : Player {

			}

		}
		public Player _RemotePlayer;
		public Player.LocalPlayer _Player;
		public bool _isClient;
		List<Player> _Players = new List<Player>();
		List<Player> _RemovePlayers = new List<Player>();
		public void Load() {
			CreatePlayer();
			CreateRemotePlayer();
		}


		void CreateRemotePlayer() {

			// Client and host start 100 px apart vertically. The client points at 90 degrees, and
			// the host points at 0. The remote player is the other side.
			if (!_isClient) {
				_RemotePlayer = new Player.RemotePlayer {
					_x = 100,
					_y = 200,
					_Angle = 90,
				};
			}
			else {
				_RemotePlayer = new Player.RemotePlayer {
					_x = 100,
					_y = 100,
				};
			}

			_RemotePlayer._Color = Color.Red;
			_Players.Add(_RemotePlayer);
		}

		void CreatePlayer() {
			if (_isClient) {
				_Player = new Player.LocalPlayer {
					_x = 100,
					_y = 200,
					_Angle = 90,
				};
			}
			else {
				_Player = new Player.LocalPlayer {
					_x = 100,
					_y = 100,
				};
			}

			_Players.Add(_Player);
		}
		

		public void Update(object sender, TickEventArgs e) {
			_SecondsElapsed = e.SecondsElapsed;
			// A frame longer than 0.1 s is replaced by 0.017 s, so 0.5 becomes 0.017 and a stall
			// cannot make the player jump.
			if (_SecondsElapsed > .1f) _SecondsElapsed = 0.017f;
			foreach (var _Player in _Players) {
				_Player.Update();
				_Player.Draw(Video.Screen);
			}
			if (Keyboard.IsKeyPressed(Key.A)) {
				_Player.RotateLeft();
			}
			if (Keyboard.IsKeyPressed(Key.D)) {
				_Player.RotateRight();
			}


			foreach (var _RemovePlayer in _RemovePlayers) {
				_Players.Remove(_Player);
			}

		}
		public static float _SecondsElapsed;

	}
}
