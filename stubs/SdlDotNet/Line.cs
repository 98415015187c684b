// Stand-in for SDL.NET's Line primitive (SdlDotNet.Graphics.Primitives): a segment between two
// points, no more than the callers use.
using System.Drawing;

namespace SdlDotNet.Graphics.Primitives
{
    public struct Line
    {
        public Point Point1;
        public Point Point2;

        public Line(Point point1, Point point2)
        {
            Point1 = point1;
            Point2 = point2;
        }
    }
}
