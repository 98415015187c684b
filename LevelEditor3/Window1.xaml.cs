/*
 * Runs a WPF map editor on an ink canvas: keys pick a mode, clicks in polygon mode build a stroke
 * point by point, and clicks in start mode drop round markers. Each stroke is closed by repeating
 * its first point at its end, whether it was collected as freehand ink or finished by a right
 * click or a mode change. Saving turns every stroke into a polygon and every exact start marker
 * into a position in the shared map container, serializes it with Map's serializer and writes it
 * to the path held in the settings. Opening reverses this and rebuilds the strokes and markers,
 * and the last opened path is reopened when the window loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Serialization;
using System.Resources;
using System.IO;

using ixroto;
using SpaceGame;

namespace LevelEditor3
{
    public partial class Window1 : Window
    {
        const string _CursorFileName = "cursor.cur";
        /// <summary>
        /// Dialog filter in "description|pattern" form, used by both the open and the save dialog.
        /// </summary>
        public const string _Filter = "map (*.xml)|*.xml";
        /// <summary>
        /// Starts as select, the enum's first value; only polygon and startLocation change what a
        /// click does in InkCanvas_MouseDown.
        /// </summary>
        public CustomModes _CustomModes;
        /// <summary>
        /// SaveFile overwrites only the polygons and positions, so other fields, such as the bots,
        /// keep the values from the last opened map.
        /// </summary>
        MapContainer _MapContainer = new MapContainer();
        /// <summary>
        /// Polygon under construction, already in the canvas strokes so it is drawn while it grows;
        /// null when no polygon is open.
        /// </summary>
        CustomStroke _StrokeActive;
        public Window1()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Window1_Loaded);
            
        }
        void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Save, SaveFile));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, OpenFile));
            _InkCanvas.StrokeCollected += InkCanvas_StrokeCollected;
            // Mode keys only arrive while the canvas has keyboard focus, which is why it is
            // focused at the end of loading and after a marker is placed.
            _InkCanvas.KeyDown += new KeyEventHandler(InkCanvas_KeyDown);
            _InkCanvas.MouseDown += new MouseButtonEventHandler(InkCanvas_MouseDown);
            _InkCanvas.MouseMove += new MouseEventHandler(_InkCanvas_MouseMove);
            // An empty or missing saved path skips loading, so OpenFile's throw on an empty path
            // is never reached at startup. A saved map that was moved or deleted is not opened.
            if(Properties.Settings.Default.FilePath != null && Properties.Settings.Default.FilePath.Length>0)
            {
                // Only IOException is caught here; a file that reads but fails to deserialize
                // still throws out of Loaded.
                try
                {
                    OpenFile(LevelEditor3.Properties.Settings.Default.FilePath);
                }
                catch (IOException) { }
            }
            _InkCanvas.Focus();
        }
        void _InkCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            var _Position = e.GetPosition(_InkCanvas);
            // Coordinates are truncated for display, so a pointer at (12.7, 40.2) shows "12:40".
            _TextBlock.Text = (int)_Position.X + ":" + (int)_Position.Y;
        }
        void InkCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Polygon mode sets the canvas editing mode to None, so the canvas collects no ink
                // itself and each left click adds one vertex here.
                if (_CustomModes == CustomModes.polygon)
                {
                    if (_StrokeActive == null)
                    {
                        StylusPointCollection _StylusPointCollection = new StylusPointCollection();
                        var _P = e.GetPosition(_InkCanvas);
                        _StylusPointCollection.Add(new StylusPoint(_P.X, _P.Y));
                        // The stroke is created from the first click so it always holds at least
                        // one point, which InkCanvas_StrokeCollected needs when it closes the
                        // stroke.
                        _StrokeActive = new CustomStroke(_StylusPointCollection);
                        _InkCanvas.Strokes.Add(_StrokeActive);
                    }
                    else
                    {
                        var _P = e.GetPosition(_InkCanvas);
                        _StrokeActive.StylusPoints.Add(new StylusPoint(_P.X, _P.Y));

                    }
                }
                if (_CustomModes == CustomModes.startLocation)
                {
                    // The click point becomes the marker's top-left corner, so the 50-by-50 circle
                    // lies below and to the right of the pointer.
                    StartLocation _StartLocation = new StartLocation(e.GetPosition(_InkCanvas));
                    _InkCanvas.Children.Add(_StartLocation);
                    // Keeps keyboard focus on the canvas so the mode keys keep working after the
                    // marker is added.
                    _InkCanvas.Focus();
                }
            }
            else
            {
                // Any press made while the left button is up, such as a right click, finishes the
                // open polygon.
                CloseActiveStroke();
            }
        }
        void InkCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.S)
            {
                // Each key first closes any open polygon through SetMode; keys other than these
                // four are ignored.
                SetMode(InkCanvasEditingMode.Select);
                _CustomModes = CustomModes.select;
            }
            if (e.Key == Key.Q)
            {
                SetMode(InkCanvasEditingMode.Ink);
                _CustomModes = CustomModes.ink;
            }
            if (e.Key == Key.A)
            {
                SetMode(InkCanvasEditingMode.None);
                _CustomModes = CustomModes.polygon;

            }
            if (e.Key == Key.D1)
            {
                SetMode(InkCanvasEditingMode.None);
                _CustomModes = CustomModes.startLocation;
            }
          
            
        }
        void SetMode(InkCanvasEditingMode _mode)
        {
            // Closing before the mode changes means a half-built polygon is finished, not left
            // open into the next mode.
            CloseActiveStroke();
            _InkCanvas.EditingMode = _mode;
        }
        void CloseActiveStroke()
        {
            if (_StrokeActive != null)
            {
                // Calls the collected-stroke handler directly rather than raising the event, so
                // the polygon gets the same closing point as freehand ink. Clicks at (0,0),
                // (10,0), (10,10) give (0,0), (10,0), (10,10), (0,0).
                InkCanvas_StrokeCollected(_InkCanvas, new InkCanvasStrokeCollectedEventArgs(_StrokeActive));
                // Clearing the reference makes the next left click start a new polygon.
                _StrokeActive = null;
            }
        }
        void InkCanvas_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            var _StylusPoint = e.Stroke.StylusPoints[0];
            // Repeats the first point to close the shape; strokes added in OpenFile come in
            // already closed and are not passed through here.
            e.Stroke.StylusPoints.Add(_StylusPoint);
        }
        public void SaveFile(object sender, RoutedEventArgs e)
        {
            var _Polygons = SavePolygons();
            _MapContainer.SPolygons = _Polygons;
            // Start markers are written from the canvas as they stand; bots keep the opened map's.
            _MapContainer.SPositions = new List<SPosition>();
            // The exact type comparison leaves out BotLocation markers, which derive from
            // StartLocation.
            foreach (UIElement _Child in _InkCanvas.Children)
                if (_Child.GetType() == typeof(StartLocation))
                    _MapContainer.SPositions.Add(new SPosition { _x = (int)InkCanvas.GetLeft(_Child), _y = (int)InkCanvas.GetTop(_Child) });
            var _MemoryStream = new MemoryStream();
            // Serializing into memory first means the file is written in one call only after
            // serialization has succeeded.
            Map._xmlserializer.Serialize(_MemoryStream, _MapContainer);

            // After an open, the path is already set, so saving overwrites the opened file without
            // asking.
            if (Properties.Settings.Default.FilePath == null)
            {
                LevelEditor3.Properties.Settings.Default.FilePath = Dialogs.Save(_Filter);

            }
            var _Array = _MemoryStream.ToArray();
            // When the dialog gives no path, nothing is written.
            if (LevelEditor3.Properties.Settings.Default.FilePath != null)
                File.WriteAllBytes(LevelEditor3.Properties.Settings.Default.FilePath, _Array);
        }
        List<SPolygon> SavePolygons()
        {
            var _Polygons = new List<SPolygon>();

            // Freehand ink drawn in ink mode is a plain stroke: it is saved as a polygon with no
            // image path.
            foreach (Stroke _Stroke in _InkCanvas.Strokes)
            {
                List<SPoint> _Points = new List<SPoint>();
                foreach (var _StylusPoint in _Stroke.StylusPoints)
                {
                    var _SPoint = new SPoint();
                    _SPoint._x = (int)_StylusPoint.X;
                    // Coordinates are truncated to whole numbers, so a point at 10.9 is saved as
                    // 10.
                    _SPoint._y = (int)_StylusPoint.Y;
                    _Points.Add(_SPoint);
                }
                var _Polygon = new SPolygon();
                _Polygon.SPoints = _Points;
                // Plain ink strokes carry no image path and save null.
                _Polygon._path = _Stroke is CustomStroke ? ((CustomStroke)_Stroke)._ImagePath : null;
                _Polygons.Add(_Polygon);
            }
            return _Polygons;
        }

        public void OpenFile(object sender, RoutedEventArgs e)
        {
            var _Path = Dialogs.Open(_Filter);
            if (_Path == null) return;
            LevelEditor3.Properties.Settings.Default.FilePath = _Path;
            // The path is stored before the file is read, so it is kept even if reading then
            // fails, and Loaded reopens it at the next start.
            LevelEditor3.Properties.Settings.Default.Save();
            OpenFile(LevelEditor3.Properties.Settings.Default.FilePath);
        }
        /// <summary>
        /// Replaces the container, all strokes and all markers.
        /// </summary>
        void OpenFile(string _FilePath)
        {
            if (_FilePath == null || _FilePath.Length == 0) throw new UEXP();
            var _Array = File.ReadAllBytes(_FilePath);
            var _MemoryStream = new MemoryStream(_Array);
            // The new container replaces the old one completely, and the later saves build on it.
            _MapContainer = (MapContainer)Map._xmlserializer.Deserialize(XmlReader.Create(_MemoryStream));
            _InkCanvas.Strokes.Clear();
            _InkCanvas.Children.Clear();
            foreach (var _Polygon in _MapContainer.SPolygons)
            {
                var _StylusPointCollection = new StylusPointCollection();
                foreach (var _SPoint in _Polygon.SPoints)
                {
                    var _StylusPoint = new StylusPoint(_SPoint._x, _SPoint._y);
                    _StylusPointCollection.Add(_StylusPoint);
                }
                var _CustomStroke = new CustomStroke(_StylusPointCollection);
                _CustomStroke._ImagePath = _Polygon._path;
                _InkCanvas.Strokes.Add(_CustomStroke);
            }
            // Saved start positions and bots are shown as markers; SaveFile writes the start
            // markers back, clicked ones included.
            foreach (var _StartLocation in _MapContainer.SPositions)
            {
                var _StartLocationUI = new StartLocation(_StartLocation._x, _StartLocation._y);
                _InkCanvas.Children.Add(_StartLocationUI);
            }
            foreach (var _Bot in _MapContainer.SBots)
            {
                var _BotUI = new BotLocation(_Bot._x, _Bot._y);
                _InkCanvas.Children.Add(_BotUI);
            }
        }

        private void MediaPanel_DragOver(object sender, DragEventArgs e)
        {

        }

        private void MediaPanel_Drop(object sender, DragEventArgs e)
        {
            throw new UEXP();
        }
    }
}

/// <summary>
/// Round map marker for a start position: a 50-by-50 grid holding an ellipse, placed through the
/// InkCanvas Left and Top attached values, so its position only counts inside an InkCanvas.
/// </summary>
class StartLocation : System.Windows.Controls.Grid
{
    public System.Windows.Shapes.Ellipse _Ellipse;
    /// <summary>
    /// Truncates the point to whole numbers, the same way the saved positions are stored.
    /// </summary>
    public StartLocation(System.Windows.Point _Point)
        : this((int)_Point.X, (int)_Point.Y)
    {
    }
    public StartLocation(int _x, int _y)
    {
        System.Windows.Controls.InkCanvas.SetLeft(this, _x);
        System.Windows.Controls.InkCanvas.SetTop(this, _y);
        _Ellipse = new System.Windows.Shapes.Ellipse();
        _Ellipse.Stroke = System.Windows.Media.Brushes.Black;
        _Ellipse.Fill = System.Windows.Media.Brushes.DarkBlue;
        this.Width = 50;
        this.Height = 50;
        this.Children.Add(_Ellipse);
    }

}
/// <summary>
/// Bot marker drawn like a start marker but with an azure fill; its distinct type is what keeps it
/// out of the saved start positions.
/// </summary>
class BotLocation : StartLocation
{
    public BotLocation(int _x, int _y)
        : base(_x, _y)
    {
        _Ellipse.Fill = System.Windows.Media.Brushes.Azure;
    }
}
/// <summary>
/// Ink stroke that also carries an image path; the path is written to, and read back from, the
/// polygon's _path.
/// </summary>
class CustomStroke : System.Windows.Ink.Stroke
{
    public String _ImagePath;
    public CustomStroke(System.Windows.Input.StylusPointCollection _StylusPointCollection)
        : base(_StylusPointCollection)
    {
    }
}

/// <summary>
/// Editor mode kept alongside the canvas editing mode: select and ink map to the canvas's own
/// modes, while polygon and startLocation set it to None and are handled in InkCanvas_MouseDown.
/// </summary>
public enum CustomModes
{
    select, ink, polygon, startLocation
}
