using System.IO;
using ixroto;
using Xunit;

namespace Tests
{
    public class UdpIrcTests : IClassFixture<IrcServer>
    {
        [Fact]
        public void TwoPeersFindEachOtherSendBytesTalkAndLeave()
        {
            var oneConnected = new Seen<bool>();
            var oneSees = new Seen<UDPNode>();
            var oneGets = new Seen<string>();
            var oneHears = new Seen<string>();
            var oneLoses = new Seen<UDPNode>();
            // Each peer needs its own UDP port: 11001, 11002 and 11003 here.
            var one = new UDPIRCNetwork("127.0.0.1", 6667, 11001, "#peers", "Game", "one");
            one.onConnected += () => oneConnected.Add(true);
            one.onUdpUserJoin += oneSees.Add;
            one.onUdpReceived += (node, bytes) => oneGets.Add(node.name + ":" + node.port + ":" + string.Join(",", bytes));
            one.onMessage += (user, text) => oneHears.Add(user.name + ":" + text);
            one.onUdpUserLeave += oneLoses.Add;
            // One must be connected before the others start, so it sees them join.
            oneConnected.Next();
            Assert.True(one.isConnected);

            var twoSees = new Seen<UDPNode>();
            // other shares the channel under a different game name; the None checks below show
            // that neither one nor two lists it.
            var other = new UDPIRCNetwork("127.0.0.1", 6667, 11003, "#peers", "OtherGame", "other");
            var two = new UDPIRCNetwork("127.0.0.1", 6667, 11002, "#peers", "Game", "two");
            two.onUdpUserJoin += twoSees.Add;

            UDPNode seenByOne = oneSees.Next();
            Assert.Equal("two", seenByOne.name);
            // The port seen is two's UDP port, not the IRC port.
            Assert.Equal(11002, seenByOne.port);
            Assert.Equal("one", twoSees.Next().name);
            Assert.True(oneSees.None());
            Assert.True(twoSees.None());

            two.sendMessageToAll(new MemoryStream(new byte[] { 1, 2, 3 }));
            Assert.Equal("two:11002:1,2,3", oneGets.Next());

            two.SendMessage("hi all");
            Assert.Equal("two:hi all", oneHears.Next());

            // Disposing two is what makes one report it leaving.
            two.Dispose();
            Assert.Equal("two", oneLoses.Next().name);
            other.Dispose();
            one.Dispose();
        }
    }
}
