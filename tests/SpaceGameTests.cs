using System.Drawing;
using System.IO;
using IrrKlang;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Particles;
using SpaceGame;
using Xunit;
using Physics = ixroto.drawing.Physics;

namespace Tests
{
    public class SpaceGameTests
    {
        /// <summary>
        /// The map is read from the build output, so the part must be built first.
        /// </summary>
        static readonly string MapFolder = Path.Combine(Parts.Root, "008_SpaceGame", "bin", "Debug", "Content", "map");

        static MapContainer ReadMap()
        {
            using (var file = File.OpenRead(Path.Combine(MapFolder, "map.xml")))
                return (MapContainer)Map._xmlserializer.Deserialize(file);
        }

        [Fact]
        public void TheMapContainerReadsTheShippedMap()
        {
            MapContainer map = ReadMap();
            Assert.Equal(2, map.SPolygons.Count);
            Assert.Equal(map.SPolygons[0].SPoints[0]._x, map.SPolygons[0].SPoints[4]._x);
            Assert.Single(map.SPositions);
            Assert.Single(map.SBots);
            Assert.Single(map.STurrets);
            Assert.Single(map.STroppers);
            Assert.Empty(map.SImages);
        }

        [Fact]
        public void MapCollisionFindsTheCrossingAndTheWall()
        {
            var map = new Map();
            map.Load(MapFolder, ReadMap());

            Line? wall;
            // A vertical move from y 900 to 700 crosses the wall at y 800; one pixel either way
            // allows for float rounding.
            PointF? hit = map.Collision(new PointF(800, 900), new PointF(800, 700), out wall);
            Assert.InRange(hit.Value.Y, 799f, 801f);
            Assert.Equal(800, wall.Value.Point1.Y);
            Assert.Equal(800, wall.Value.Point2.Y);

            // With no crossing both the result and the wall are null.
            Assert.Null(map.Collision(new PointF(300, 300), new PointF(400, 350), out wall));
            Assert.Null(wall);
        }

        [Fact]
        public void ABulletsPathHitsAShipsCircleAndMissesPastIt()
        {
            PointF ship = new PointF(100, 100);
            // The circle is centred at (100, 100) with radius 40: y 130 is 30 away, a hit; y 150
            // is 50 away, a miss.
            Assert.True(Physics.CircleLineCollision(ship, 40, new PointF(0, 130), new PointF(200, 130)));
            Assert.False(Physics.CircleLineCollision(ship, 40, new PointF(0, 150), new PointF(200, 150)));
            // A path that stops short of the circle misses it, even when its line would cross it.
            Assert.False(Physics.CircleLineCollision(ship, 40, new PointF(0, 100), new PointF(50, 100)));
        }

        [Fact]
        public void LifeBelowZeroRemovesTheObjectOnce()
        {
            Game._ISoundEngine = new ISoundEngine();
            Game._ParticleSystem = new ParticleSystem();
            Content._Turret = new SurfaceCollection();
            Content._Turret.Add(new Surface(160, 80), new Size(80, 80));
            // The static remove list is cleared so the counts below see only this turret.
            Game._SpritesToRemove.Clear();

            var turret = new Turret(100, 100, new Map());
            Game._SpriteCollection.Add(turret);
            // Life of exactly 0 does not remove the object.
            turret.Life = 0;
            Assert.False(Game._SpritesToRemove.Contains(turret));
            turret.Life--;
            // Going below zero adds it exactly once.
            Assert.Single(Game._SpritesToRemove);
            Assert.Contains(turret, Game._SpritesToRemove);
        }
    }
}
