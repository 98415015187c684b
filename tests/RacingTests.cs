using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class RacingTests
    {
        static string ReadString(byte[] frame)
        {
            // The first two bytes are skipped; ReadString then reads a length-prefixed string from
            // the rest.
            return new BinaryReader(new MemoryStream(frame, 2, frame.Length - 2)).ReadString();
        }

        [Fact]
        public void TheClientPlaysWithTheServersIdMapsAndOtherPlayers()
        {
            Process server = Parts.Start("017_Server", "Server.exe");
            Process client = null;
            try
            {
                using (var other = new FrameClient(5300))
                {
                    // The raw client connects first and gets id 0, so the program started next
                    // gets id 1, as its first line shows.
                    Assert.Equal(new byte[] { 254, 89, 0 }, other.Read());
                    // The second frame, the map list, is not needed here.
                    other.Read();
                    client = Parts.Start("ConsoleApplication9", "ConsoleApplication9.exe");
                    Assert.Equal("ID Received:1", client.StandardOutput.ReadLine());

                    // It tells its nick, then, once the map list has started a game, its position.
                    string nick = ReadString(other.Read(86));
                    // Only the first two bytes are compared; the rest of the position frame is not
                    // checked.
                    Assert.Equal(new byte[] { 1, 56 }, new ArraySegment<byte>(other.Read(56), 0, 2));

                    // A position from a new player makes it join and be told the nick privately.
                    other.Send(56, 100, 0, 100, 0, 0, 0);
                    Assert.Equal("PlayerJoined:0", client.StandardOutput.ReadLine());
                    Assert.Equal(nick, ReadString(other.Read(86)));

                    other.Send(86, 3, (byte)'b', (byte)'o', (byte)'b');
                }
                // Leaving the using block closed the raw client, so the program reports player 0
                // leaving.
                Assert.Equal("Player Leaved 0", client.StandardOutput.ReadLine());
            }
            finally
            {
                // client stays null if the test failed before starting it.
                if (client != null) Parts.Stop(client);
                Parts.Stop(server);
            }
        }
    }
}
