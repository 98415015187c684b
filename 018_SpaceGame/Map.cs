/*
 * Builds a level onto a panel from a MapContainer and answers collision queries against the
 * level's strokes. The constructor calls loadMap, which draws each stroke and adds each image
 * item. loadMap also keeps the strokes so that Collision can test a movement segment against each
 * pair of consecutive stylus points. Update does nothing.
 */
namespace SpaceGame
{
    public class Map : GameObject
    {
        System.Windows.Controls.Panel gameCanvas;
        public System.Windows.Ink.StrokeCollection strokeCollection;

        public Map(System.Windows.Controls.Panel root, LevelEditor.MapContainer mapContainer)
        {
            gameCanvas = root;
            loadMap(mapContainer);
        }

        public void Update(System.Diagnostics.Stopwatch timer)
        {
        }

        /// <summary>
        /// Strokes are drawn before items. An item of any type other than ImageParams throws, and
        /// children already added stay on the panel.
        /// </summary>
        public void loadMap(LevelEditor.MapContainer mapContainer)
         {
            strokeCollection = mapContainer.Strokes;
            foreach (System.Windows.Ink.Stroke stroke in strokeCollection)
            {
                System.Windows.Media.PointCollection points = ixroto.Wpf.ConvertStylusPoints(stroke.StylusPoints);
                System.Windows.Shapes.Polyline poly = new System.Windows.Shapes.Polyline();
                poly.Points = points;
                poly.Stroke = System.Windows.Media.Brushes.Black;
                poly.StrokeThickness = 4;

                gameCanvas.Children.Add(poly);
            }


            foreach (LevelEditor.UIParams uiParams in mapContainer.Items)
            {
                if (uiParams is LevelEditor.ImageParams)
                {
                    LoadImage((LevelEditor.ImageParams)uiParams);
                }
                else
                    throw new ixroto.UEXP();

            }
        }

        
        public void LoadImage(LevelEditor.ImageParams imageParams)
        {
            LevelEditor.SerializableImage image = new LevelEditor.SerializableImage();
            image.Load(imageParams);
            gameCanvas.Children.Add(image);
        }

        /// <summary>
        /// Returns the first hit between the move from oldPossition to position and any stroke
        /// segment, with that segment in line. If nothing hits, it returns null and line is null.
        /// </summary>
        public System.Windows.Point? Collision(System.Windows.Point position, System.Windows.Point oldPossition, out System.Windows.Media.LineGeometry line)
        {
            foreach (System.Windows.Ink.Stroke s in strokeCollection)
            {
                System.Windows.Point? previous = null;
                foreach (System.Windows.Input.StylusPoint sp in s.StylusPoints)
                {
                    System.Windows.Point p = new System.Windows.Point(sp.X, sp.Y);
                    // The first point of each stroke only seeds previous, so a stroke with one
                    // point adds no segment.
                    if (previous != null)
                    {
                        System.Windows.Point? col = ixroto.Physics.LineCollision(position, oldPossition, p, (System.Windows.Point)previous);
                        // This is set before the test so a returned hit comes with the segment it
                        // struck.
                        line = new System.Windows.Media.LineGeometry(p, (System.Windows.Point)previous);
                        if (col != null)
                        {
                            return col;
                        }
                    }
                    previous = p;
                }
            }
            line = null;
            return null;
        }

          
        /// <summary>
        /// Adds a thin light steel blue segment to the same panel as the map.
        /// </summary>
        public void drawLine(System.Windows.Point p1, System.Windows.Point p2)
        {
            System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
            line.X1 = p1.X;
            line.Y1 = p1.Y;
            line.X2 = p2.X;
            line.Y2 = p2.Y;
            line.Stroke = System.Windows.Media.Brushes.LightSteelBlue;
            line.StrokeThickness = 1;
            gameCanvas.Children.Add(line);


        }
    }
}
