using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows;
using Xunit;

namespace Tests
{
    public class WpfSpaceGameTests
    {
        static string Write(XmlSerializer serializer, object map)
        {
            var text = new StringWriter();
            serializer.Serialize(text, map);
            return text.ToString();
        }

        [Fact]
        public void TheMapRoundTripsThroughMapContainer()
        {
            // 018's assembly shares 008's name, so it is loaded from its own folder.
            string folder = Path.Combine(Parts.Root, "018_SpaceGame", "bin", "Debug");
            // The assembly is loaded at run time, so the type is found by name and its fields are
            // read by reflection.
            Type type = Assembly.LoadFile(Path.Combine(folder, "SpaceGame.exe")).GetType("LevelEditor.MapContainer");
            var serializer = new XmlSerializer(type);

            object map;
            using (var file = File.OpenRead(Path.Combine(folder, "map.xml")))
                map = serializer.Deserialize(file);
            // Lines is a list of point lists: three lines, the first with five points.
            var lines = (IList)type.GetField("Lines").GetValue(map);
            Assert.Equal(3, lines.Count);
            Assert.Equal(5, ((IList)lines[0]).Count);
            Assert.Empty((IList)type.GetField("Items").GetValue(map));

            // The ship is placed at (100, 100) with its last position still (0, 0): that first move meets no wall.
            foreach (IList line in lines)
                for (int i = 1; i < line.Count; i++)
                    Assert.Null(ixroto.Physics.LineCollision(new Point(100, 100), new Point(0, 0), (Point)line[i], (Point)line[i - 1]));

            string written = Write(serializer, map);
            // Written text is compared because MapContainer has no equality of its own: writing,
            // reading back and writing again must give the same text.
            Assert.Equal(written, Write(serializer, serializer.Deserialize(new StringReader(written))));
        }

        [Fact]
        public void AMoveCrossingAMapLineIsFoundAndOnePastItsEndIsNot()
        {
            // A move along y 500 from x 600 to 400 crosses the line x 500, which spans y 300 to
            // 800, at (500, 500).
            Point? hit = ixroto.Physics.LineCollision(new Point(600, 500), new Point(400, 500), new Point(500, 300), new Point(500, 800));
            Assert.InRange(hit.Value.X, 499.9, 500.1);
            Assert.InRange(hit.Value.Y, 499.9, 500.1);
            // At y 900 the move passes beyond the line's end at y 800, so there is no hit.
            Assert.Null(ixroto.Physics.LineCollision(new Point(600, 900), new Point(400, 900), new Point(500, 300), new Point(500, 800)));
        }
    }
}
