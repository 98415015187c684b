using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test has its own server, and ids start
    /// from 0 in each.
    /// </summary>
    public class ServerTests : IDisposable
    {
        readonly Process server = Parts.Start("017_Server", "Server.exe");

        public void Dispose()
        {
            Parts.Stop(server);
        }

        [Fact]
        public void EachClientGetsItsIdAndTheMapList()
        {
            // Only .png files directly in the root count as maps, not those in subfolders.
            string[] maps = Directory.GetFiles(Parts.Root, "*.png").Select(Path.GetFileName).ToArray();
            using (var a = new FrameClient(5300))
            using (var b = new FrameClient(5300))
            {
                Assert.Equal(new byte[] { 254, 89, 0 }, a.Read());
                byte[] map = a.Read();
                Assert.Equal(new byte[] { 254, 21 }, map.Take(2));
                string names = new BinaryReader(new MemoryStream(map, 2, map.Length - 2)).ReadString();
                // Order is ignored and empty names are dropped, e.g. one left by a trailing comma.
                Assert.Equal(maps.OrderBy(n => n), names.Split(',').Where(n => n.Length > 0).OrderBy(n => n));
                Assert.Equal(new byte[] { 254, 89, 1 }, b.Read());
            }
        }

        [Fact]
        public void RelaysToTheOthersAndSendsPrivatePacketsToTheTargetOnly()
        {
            using (var a = new FrameClient(5300))
            using (var b = new FrameClient(5300))
            using (var c = new FrameClient(5300))
            {
                // Each client first takes its id frame and the map list.
                foreach (var client in new[] { a, b, c }) { client.Read(); client.Read(); }

                a.Send(56, 1, 2);
                // Relayed frames start with the sender's id, 0 for a.
                Assert.Equal(new byte[] { 0, 56, 1, 2 }, b.Read());
                Assert.Equal(new byte[] { 0, 56, 1, 2 }, c.Read());
                // The sender does not get its own frame back.
                Assert.True(a.Nothing());

                c.Send(27, 1, 9, 8);
                // A type 27 frame names its target next: c, id 2, sends to b, id 1, and only b
                // receives c's id followed by the remaining bytes.
                Assert.Equal(new byte[] { 2, 9, 8 }, b.Read());
                Assert.True(a.Nothing());
                Assert.True(c.Nothing());
            }
        }

        [Fact]
        public void TellsTheOthersWhenAClientLeaves()
        {
            using (var a = new FrameClient(5300))
            using (var b = new FrameClient(5300))
            {
                a.Read(); a.Read(); b.Read(); b.Read();
                a.Dispose();
                // b is told that id 0 left.
                Assert.Equal(new byte[] { 0, 23 }, b.Read());
            }
        }

        [Fact]
        public void KeepsRunningWhenAClientConnectsAndClosesAtOnce()
        {
            using (var a = new FrameClient(5300))
            {
                a.Read(); a.Read();
                Parts.Connect(5300).Close();
                // The connection opened and closed at once had id 1; Read(23) skips any other
                // frames sent to a meanwhile.
                Assert.Equal(new byte[] { 1, 23 }, a.Read(23));
                using (var c = new FrameClient(5300))
                {
                    c.Read(); c.Read();
                    a.Send(56, 1);
                    Assert.Equal(new byte[] { 0, 56, 1 }, c.Read());
                }
            }
        }
    }

    /// <summary>
    /// This earlier server also echoes a frame to its sender, prefixed with the sender's id.
    /// </summary>
    public class FirstServerTests : IDisposable
    {
        readonly Process server = Parts.Start("015_Server", "Server.exe");

        public void Dispose()
        {
            Parts.Stop(server);
        }

        [Fact]
        public void SendsTheIdAndRelaysToEveryClient()
        {
            using (var a = new FrameClient(5300))
            using (var b = new FrameClient(5300))
            {
                Assert.Equal(new byte[] { 254, 89, 0 }, a.Read());
                Assert.Equal(new byte[] { 254, 89, 1 }, b.Read());
                b.Send(7, 8);
                Assert.Equal(new byte[] { 1, 7, 8 }, a.Read());
                Assert.Equal(new byte[] { 1, 7, 8 }, b.Read());
            }
        }
    }
}
