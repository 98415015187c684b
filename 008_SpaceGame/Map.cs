/*
 * Builds the level as one large sprite whose surface is drawn from an XML map: textured polygons
 * that also act as walls, plus stretched images blitted on top. Game deserializes the map with the
 * shared static serializer and calls Load. Sprites then call Collision to test movement segments,
 * line of sight and ground probes against the polygon edges kept in _Polygons.
 */
using System;
using System.Collections.Generic;
using SdlDotNet.Graphics.Sprites;
using SdlDotNet.Graphics;
using SdlDotNet;
using System.Drawing;
using SdlDotNet.Graphics.Primitives;
using System.IO;
using System.Xml.Serialization;
using ixroto.drawing;

namespace SpaceGame
{
    public class Map:Sprite
    {
        private const string _MapContentFolder = "Content";

        /// <summary>
        /// Created once in the static constructor and used by Game.LoadMap to read MapContainer
        /// files.
        /// </summary>
        public static XmlSerializer _xmlserializer;
        public int _MapWidth = 5000;
        public int _MapHeight = 5000;

        private List<Polygon> _Polygons = new List<Polygon>();

        /// <summary>
        /// The extra types let the serializer handle the image, point, polygon and position records
        /// nested in MapContainer.
        /// </summary>
        static Map()
        {
            Type[] _ExtraTypes = new Type[] { typeof(SImage), typeof(SPoint), typeof(SPolygon), typeof(SPosition) };
            _xmlserializer = new XmlSerializer(typeof(MapContainer), _ExtraTypes);
        }

        public Map()
        {
            // Constructing a map adds it to the drawn sprite collection, so it is drawn as one
            // sprite with the others.
            Game._SpriteCollection.Add(this);
        }

        public void Load(string _MapFolderPath, MapContainer _MapContainer)
        {
            // The map surface is a fixed 5000x5000 whatever the map file holds, so content beyond
            // that size is clipped.
            this.Surface = new Surface(_MapWidth, _MapHeight);

            
            foreach (SPolygon _SPolygon in _MapContainer.SPolygons)
            {
                LoadPolygon(_MapFolderPath, _SPolygon);
            }
            // Images are blitted after all polygons, so they cover any polygon they overlap.
            foreach (SImage _ImageParams in _MapContainer.SImages)
            {
                LoadImage(_ImageParams, _MapFolderPath);
            }

            Surface.Update();
        }

        private void LoadPolygon(string _MapFolderPath, SPolygon _SPolygon)
        {
            List<Point> _Points = new List<Point>();
            foreach (SPoint _SPoint in _SPolygon.SPoints)
            {
                Point _Point = new Point(_SPoint._x, _SPoint._y);
                _Points.Add(_Point);
            }
            // The same ArrayList of points feeds both the collision polygon and the textured
            // polygon, so the walls match what is drawn.
            System.Collections.ArrayList _List = new System.Collections.ArrayList(_Points);
            Polygon _Map = new Polygon(_List);
            _Polygons.Add(_Map);

            
            string _MapContentFolderPath = Path.Combine(_MapFolderPath, _MapContentFolder);
            Surface _Surface;
            // The texture path is taken relative to the Content subfolder of the map folder; a
            // polygon with no path gets a 100x100 aqua fill instead.
            if (_SPolygon._path != null)
            {
                _Surface = new Surface(Path.Combine(_MapContentFolderPath, _SPolygon._path));
            }
            else
            {
                _Surface = new Surface(100, 100);
                _Surface.Fill(Color.Aqua);
            }
            TexturedPolygon _TexturedPolygon = new TexturedPolygon(_Surface, _List, new Point());
            
            Surface.Draw(_TexturedPolygon, Color.Blue, false, true);
        }

        public void DrawGrid()
        {            
            Size _GridSize = new Size(100, 100);//size of the rectangle in grid.
            // Lines are drawn every 100 pixels, starting at 0 and stopping before the edge, so a
            // 5000-pixel-wide surface gets verticals at 0 to 4900, fifty in total.
            for (int _i = 0; _i < Width; _i += _GridSize.Width)//for all positions of the verticall lines
            {
                Point _StartPoint = new Point();//start of the vertical line
                Point _EndPoint = new Point();//end of the vertical line
                _StartPoint.X = _i;
                _StartPoint.Y = 0;
                _EndPoint.X = _i;
                _EndPoint.Y = Height;
                Line _Line = new Line(_StartPoint, _EndPoint);
                Surface.Draw(_Line, Color.Beige);
            }
            for (int _i = 0; _i < Height; _i += _GridSize.Height)
            {
                Point _StartPoint = new Point();
                Point _EndPoint = new Point();
                _StartPoint.X = 0;
                _StartPoint.Y = _i;
                _EndPoint.X = Width;
                _EndPoint.Y = _i;
                Line _Line = new Line(_StartPoint, _EndPoint);
                Surface.Draw(_Line, Color.Beige);
            }
            Surface.Update();
        }

        private void LoadImage(SImage _ImageParams, string _MapFolderPath)
        {
            string _PathImage = Path.Combine(Path.Combine(_MapFolderPath, _MapContentFolder), _ImageParams._path);
            Surface _Surface = new Surface(_PathImage);
            // The float size and position are truncated to int, so 99.9 becomes 99 before the
            // image is stretched and blitted.
            Size _TargetSize = new Size((int)_ImageParams._width, (int)_ImageParams._height);
            Surface _StretchedSurface = _Surface.CreateStretchedSurface(_TargetSize);
            Point _Position = new Point((int)_ImageParams._x, (int)_ImageParams._y);
            Surface.Blit(_StretchedSurface, _Position);
        }

        /// <summary>
        /// Tests the segment from oldPossition to position against each polygon edge in list order
        /// and returns the first hit that Physics.LineCollision reports, which is not necessarily
        /// the one nearest to oldPossition. The edge that was hit goes out through _wall.
        /// </summary>
        public PointF? Collision(PointF position, PointF oldPossition,out Line? _wall)
        {
            foreach (Polygon _Map in _Polygons)
            {
                // Edges join consecutive points in the stored order, so a polygon with n points
                // gives n-1 tested segments.
                Point? _LastPoint = null;
                foreach (Point _pt in _Map.Points)
                {
                    if (_LastPoint != null)
                    {
                        PointF? _PointF = Physics.LineCollision(position, oldPossition, _pt, _LastPoint.Value);
                        if (_PointF != null)
                        {
                            _wall = new Line(_pt, _LastPoint.Value);
                            return _PointF;
                        }
                    }
                    _LastPoint = _pt;
                }
            }

            // When nothing is hit, both the returned point and _wall are null; callers treat null
            // as a clear path.
            _wall = null;
            return null;
        }
    }
}
