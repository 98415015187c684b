using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Xml.Serialization;

namespace LevelEditor
{
    /// <summary>
    /// A map as the level editor saves it: its walls as lists of points, and its items.
    /// </summary>
    public class MapContainer
    {
        [XmlArrayItem("Stroke")]
        public List<List<Point>> Lines = new List<List<Point>>();

        [XmlArrayItem(typeof(ImageParams))]
        public List<UIParams> Items = new List<UIParams>();

        /// <summary>
        /// The walls as strokes, one for each list of points.
        /// </summary>
        [XmlIgnore]
        public StrokeCollection Strokes
        {
            get
            {
                StrokeCollection strokes = new StrokeCollection();
                foreach (List<Point> line in Lines)
                {
                    StylusPointCollection points = new StylusPointCollection();
                    foreach (Point point in line) points.Add(new StylusPoint(point.X, point.Y));
                    strokes.Add(new Stroke(points));
                }
                return strokes;
            }
        }
    }

    /// <summary>
    /// An image item of a map, placed on the canvas.
    /// </summary>
    public class SerializableImage : Image
    {
        public void Load(ImageParams imageParams)
        {
            Source = ixroto.Wpf.LoadImage(imageParams._path);
            Width = imageParams._width;
            Height = imageParams._height;
            Canvas.SetLeft(this, imageParams._x);
            Canvas.SetTop(this, imageParams._y);
        }
    }
}
