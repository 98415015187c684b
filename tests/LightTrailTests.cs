using System.Diagnostics;
using System.Drawing;
using ConsoleApplication19;
using SdlDotNet.Graphics;
using SdlDotNet.Graphics.Primitives;
using Xunit;

namespace Tests
{
    public class LightTrailTests
    {
        static Game NewRound(out bool[] dead)
        {
            Video.Screen = new Surface(800, 600);
            var game = new Game { _isClient = false };
            game.Load();
            // An out parameter cannot be used inside a lambda, so the handler captures a local
            // that refers to the same array.
            var died = dead = new bool[1];
            game._Player._onDead += player => died[0] = true;
            return game;
        }

        [Fact]
        public void TheRoundEndsWhenTheArrowRunsIntoATrailOrOffTheScreen()
        {
            bool[] dead;
            Game game = NewRound(out dead);
            // On a blank screen one update must not end the round.
            game._Player.Update();
            Assert.False(dead[0]);

            // The host's arrow starts at (100, 100) heading right: a red trail 12 px ahead ends it.
            Video.Screen.Draw(new Line(new Point(112, 90), new Point(112, 110)), Color.Red);
            game._Player.Update();
            Assert.True(dead[0]);

            // A new round also replaces the screen, dropping the red line, so only the edge can
            // end this one.
            game = NewRound(out dead);
            // With the screen 800 px wide, 790 leaves the arrow 10 px from the right edge it is
            // heading for.
            game._Player._x = 790;
            game._Player.Update();
            Assert.True(dead[0]);
        }

        [Fact]
        public void AGameOverPacketFromThePeerEndsTheRound()
        {
            // The test is the client side of a hosted game.
            Process host = Parts.Start("ConsoleApplication19", "ConsoleApplication19.exe");
            try
            {
                host.StandardInput.WriteLine("1");
                host.StandardInput.Flush();
                using (var peer = new FrameClient(5300))
                {
                    // The peer starts a round once the host's window is open, as a player would.
                    Parts.WaitForWindow("ConsoleApplication19");
                    peer.Send(45);
                    Assert.Equal(5, peer.Read()[0]);
                    peer.Send(9);
                    // Frames already sent are drained so that Nothing checks only for frames that
                    // arrive after the round has ended.
                    System.Threading.Thread.Sleep(300);
                    while (peer.Client.Available > 0) peer.Read();
                    Assert.True(peer.Nothing());
                }
            }
            finally
            {
                // The host is killed even when an assertion fails, so it cannot keep port 5300 for
                // the next test.
                Parts.Stop(host);
            }
        }
    }
}
