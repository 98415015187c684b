using System.Drawing;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace ixroto
{
    /// <summary>
    /// The maths of ixroto.drawing.Physics for WPF points.
    /// </summary>
    public static class Physics
    {
        public static Point? LineCollision(Point p11, Point p12, Point p21, Point p22)
        {
            PointF? hit = drawing.Physics.LineCollision(ToPointF(p11), ToPointF(p12), ToPointF(p21), ToPointF(p22));
            if (hit == null) return null;
            return new Point(hit.Value.X, hit.Value.Y);
        }

        /// <summary>
        /// The speed reflected off the wall's line.
        /// </summary>
        public static Point Reflect(Point speed, LineGeometry wall)
        {
            PointF reflected = drawing.Physics.Reflect(ToPointF(speed), ToPointF(wall.StartPoint), ToPointF(wall.EndPoint));
            return new Point(reflected.X, reflected.Y);
        }

        private static PointF ToPointF(Point point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }
    }
}
