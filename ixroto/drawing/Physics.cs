using System;
using System.Drawing;
using SdlDotNet.Graphics.Primitives;

namespace ixroto.drawing {
	/// <summary>
	/// 2D vector helpers working on System.Drawing.PointF; angles are in degrees and vectors are
	/// not assumed to be unit length.
	/// </summary>
	public static class Physics {
		public static PointF? LineCollision(PointF p11, PointF p12, PointF p21, PointF p22) {
			return LineCollision(p11, p12, p21, p22, true);
		}

		public static PointF Rotate(PointF v, float a) {
			// Degrees to radians, so Rotate(v, 90) turns (1,0) into about (0,1).
			a = a / 180 * (float)Math.PI;
			float x = v.X * (float)Math.Cos(a) - v.Y * (float)Math.Sin(a);
			float y = v.X * (float)Math.Sin(a) + v.Y * (float)Math.Cos(a);
			return new PointF(x, y);
		}

		public static PointF Reflect(PointF speed, Line wall) {
			return Reflect(speed, new PointF(wall.Point1.X, wall.Point1.Y), new PointF(wall.Point2.X, wall.Point2.Y));
		}

		/// <summary>
		/// The speed reflected off the line through the wall's two points.
		/// </summary>
		public static PointF Reflect(PointF speed, PointF wall1, PointF wall2) {
			PointF v2 = new PointF(wall1.X - wall2.X, wall1.Y - wall2.Y);

			// Turning the wall direction by 90 degrees gives its normal; the sign of the normal
			// does not change the reflection.
			v2 = Rotate(v2, 90.0f);

			PointF normal = Normalize(v2);

			return Reflect(speed, normal);
		}

		/// <summary>
		/// Normaliza un vector.
		/// </summary>
		static private PointF Normalize(PointF _Vector) {
			// A zero-length vector gives an infinite inverse and NaN components, so a wall whose
			// two points coincide yields NaN.
			float _LengthSquared = (_Vector.X * _Vector.X) + (_Vector.Y * _Vector.Y);
			float _Inverse = 1 / (float)Math.Sqrt(_LengthSquared);
			PointF _ReturnResult = new PointF(_Vector.X * _Inverse, _Vector.Y * _Inverse);
			return _ReturnResult;
		}

		// U - 2 * (U*N) * N
		public static PointF Reflect(PointF _PointF, PointF _PointFNormal) {
			float _Dot = Dot(ref _PointF, ref _PointFNormal);
			PointF _Mag = new PointF(_PointFNormal.X * _Dot * 2, _PointFNormal.Y * _Dot * 2);
			PointF _VectorReturn = new PointF(_PointF.X - _Mag.X, _PointF.Y - _Mag.Y);
			return _VectorReturn;
		}

		static private float Dot(ref PointF _PointF, ref PointF _PointFNormal) {
			return (_PointF.X * _PointFNormal.X) + (_PointF.Y * _PointFNormal.Y);
		}

		public static bool CircleLineCollision(PointF c, int r, PointF p1, PointF p2) {
			PointF v = Sub(p2, p1);
			PointF u = Sub(c, p1);

			// b is the projection of the centre onto the segment as a fraction of its length;
			// clamping it to 0..1 keeps the closest point on the segment and not on the infinite
			// line.
			float b = Dot(u, v) / Dot(v, v);
			if (b < 0f) b = 0f;
			if (b > 1f) b = 1f;

            PointF cp = Add(p1, Mul(v, b));

			PointF d = Sub(c, cp);

			float dist = Dot(d, d);

            // Squared distances are compared so no square root is needed; touching (dist == r*r)
            // counts as a hit.
            return (dist <= r * r);
		}

		public static PointF Add(PointF _PointF1, PointF _PointF2) {
			return new PointF(_PointF1.X + _PointF2.X, _PointF1.Y + _PointF2.Y);
		}

		public static PointF Mul(this PointF _PointF, float _float) {
			return new PointF(_PointF.X * _float, _PointF.Y * _float);
		}

		public static PointF Sub(PointF _PointF1, PointF _PointF2) {
			return new PointF(_PointF1.X - _PointF2.X, _PointF1.Y - _PointF2.Y);
		}

		public static float Dot(PointF _PointF, PointF _PointFNormal) {
			return (_PointF.X * _PointFNormal.X) + (_PointF.Y * _PointFNormal.Y);
		}

		public static float Distance(PointF value1, PointF value2) {
			float dx = value1.X - value2.X;
			float dy = value1.Y - value2.Y;
			return Distance(dx, dy);
		}

		public static float Distance(PointF _PointF) {
			return Distance(_PointF.X, _PointF.Y);
		}

		public static float Distance(float dx, float dy) {
			float squared = (dx * dx) + (dy * dy);
			return (float)Math.Sqrt(squared);
		}

		public static PointF? LineCollision(PointF p11, PointF p12, PointF p21, PointF p22, Boolean Segment) {
			// The 0.01 nudge keeps vertical lines from dividing by zero, so results are shifted
			// slightly from the exact intersection.
			p12.Y += 0.01f;
			p12.X += 0.01f;
			p22.Y += 0.01f;
			p22.X += 0.01f;

			// b1 = (A2.y - A1.y) / (A2.x - A1.x) // Slope of 1st
			var b1 = (p12.Y - p11.Y) / (p12.X - p11.X);

			// b2 = (B2.y - B1.y) / (B2.x - B1.x) // Slope of 2nd
			var b2 = (p22.Y - p21.Y) / (p22.X - p21.X);

			// a1 = A1.y - b1 * A1.x // Y-Intercept of 1st
			var a1 = p11.Y - b1 * p11.X;

			// a2 = B1.y - b2 * B1.x // Y-Intercept of 2nd
			var a2 = p21.Y - b2 * p21.X;

			// Lines are parallel
			if (b1 == b2) return null;


			PointF pt = new PointF();
			// X = (a2 - a1) / (b1 - b2) // Intersecting X coordinate
			pt.X = (a2 - a1) / (b1 - b2);

			// Y = b1 * X + a1 // Intersecting Y coordinate
			pt.Y = b1 * pt.X + a1;

			// Bounding-box checks on both segments use the nudged end points, so hits right at an
			// end may be missed by up to 0.01.
			if (Segment) {
				if (pt.X < Math.Min(p11.X, p12.X)) return null;
				if (pt.X > Math.Max(p11.X, p12.X)) return null;

				if (pt.Y < Math.Min(p11.Y, p12.Y)) return null;
				if (pt.Y > Math.Max(p11.Y, p12.Y)) return null;

				if (pt.X < Math.Min(p21.X, p22.X)) return null;
				if (pt.X > Math.Max(p21.X, p22.X)) return null;

				if (pt.Y < Math.Min(p21.Y, p22.Y)) return null;
				if (pt.Y > Math.Max(p21.Y, p22.Y)) return null;
			}


			return pt;
		}
	}
}
