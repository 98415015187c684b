// Stand-in for SDL.NET's drawing primitives (SdlDotNet.Graphics.Primitives): plain shapes that
// Surface.Draw paints with System.Drawing.
using System.Collections;
using System.Drawing;

namespace SdlDotNet.Graphics
{
    public interface IPrimitive
    {
    }
}

namespace SdlDotNet.Graphics.Primitives
{
    public struct Line : IPrimitive
    {
        public Point Point1;
        public Point Point2;

        public Line(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }
    }

    public class Polygon : IPrimitive
    {
        public ArrayList Points;

        public Polygon(ArrayList points)
        {
            Points = points;
        }

        internal Point[] ToArray()
        {
            return (Point[])Points.ToArray(typeof(Point));
        }
    }

    /// <summary>
    /// A polygon filled with a texture tiled from the offset.
    /// </summary>
    public class TexturedPolygon : Polygon
    {
        internal Surface Texture;
        internal Point Offset;

        public TexturedPolygon(Surface texture, ArrayList points, Point offset)
            : base(points)
        {
            Texture = texture;
            Offset = offset;
        }
    }
}
