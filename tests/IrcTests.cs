using System.Collections.Generic;
using ixroto;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The class fixture starts one server for all tests of this class and disposes it after the
    /// last one.
    /// </summary>
    public class IrcTests : IClassFixture<IrcServer>
    {
        [Fact]
        public void TwoConnectionsInAChannelSeeJoinsMessagesAndTheLeave()
        {
            var aliceJoined = new Seen<bool>();
            var aliceSees = new Seen<User>();
            var aliceHears = new Seen<string>();
            var aliceLoses = new Seen<User>();
            var alice = new IrcConnection("127.0.0.1", 6667, "alice", "#chat");
            alice.onJoined += () => aliceJoined.Add(true);
            alice.onUserJoin += aliceSees.Add;
            alice.onMessage += (user, text) => aliceHears.Add(user.ip + ":" + user.user + ":" + user.name + ":" + text);
            alice.onUserLeave += aliceLoses.Add;
            // Alice must be in the channel before bob connects, or she could miss his join.
            aliceJoined.Next();

            var bobSees = new Seen<User>();
            var bob = new IrcConnection("127.0.0.1", 6667, "bob", "#chat");
            bob.onUserJoin += bobSees.Add;

            Assert.Equal("bob", aliceSees.Next().name);
            Assert.Equal("alice", bobSees.Next().name);

            bob.Send("hello there");
            // The user part arrives as the server reports it, with its leading tilde.
            Assert.Equal("127.0.0.1:~bob:bob:hello there", aliceHears.Next());

            bob.disconnect();
            Assert.Equal("bob", aliceLoses.Next().name);
            alice.disconnect();
        }
    }

    /// <summary>
    /// No class fixture here: the test starts its own server so it can stop it partway without
    /// affecting other classes.
    /// </summary>
    public class IrcServerLossTests
    {
        [Fact]
        public void SixWindowsOnThisMachineJoinAndCloseQuietlyAfterTheServerGoes()
        {
            var server = new IrcServer();
            var joined = new Seen<bool>();
            var lost = new Seen<bool>();
            var connections = new List<IrcConnection>();
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    var connection = new IrcConnection("127.0.0.1", 6667, "window" + i, "#test1");
                    connection.onJoined += () => joined.Add(true);
                    connection.onDisconnect += () => lost.Add(true);
                    connections.Add(connection);
                }
                // All six joins are awaited before the server goes, so each disconnect counted
                // below comes from losing the server.
                for (int i = 0; i < 6; i++) joined.Next();
            }
            finally
            {
                server.Dispose();
            }
            // Each of the six connections must raise onDisconnect, each within 10 s.
            for (int i = 0; i < 6; i++) lost.Next();
            // As a window's Closing handler does after the link is lost.
            foreach (IrcConnection connection in connections) connection.disconnect();
        }
    }
}
