using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ixroto;
using ixroto.Tcp;
using Xunit;

namespace Tests
{
    public class TcpTests
    {
        [Fact]
        public void ListenerReadsEachFrameTheSenderAndServWriterWriteAndSeesTheClose()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            var sending = new TcpClient("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
            var listener = new Listener { _TcpClient = server.AcceptTcpClient() };
            var raised = new List<byte[]>();
            listener._onReceive += raised.Add;
            // start reads on its own thread until the connection closes, which the Join below
            // waits for.
            var reading = new Thread(listener.start);
            reading.Start();

            var sender = new Sender { _TcpClient = sending };
            sender.Send(new byte[] { 1, 2, 3 });
            // Empty and 255-byte frames cover both ends of the length byte.
            sender.Send(new byte[0]);
            sender.Send(new byte[255]);
            var writer = new ServWriter();
            // The int is written low byte first and the byte follows, giving a 5-byte message 1,
            // 2, 3, 4, 5.
            writer.Write(0x04030201);
            writer.Write((byte)5);
            byte[] frame = writer.ToArray();
            sending.GetStream().Write(frame, 0, frame.Length);
            // The pause gives the reading thread time to take all four frames.
            Thread.Sleep(300);

            List<byte[]> messages = listener.GetMessages();
            Assert.Equal(new[] { 3, 0, 255, 5 }, messages.ConvertAll(m => m.Length));
            Assert.Equal(new byte[] { 1, 2, 3 }, messages[0]);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, messages[3]);
            Assert.Equal(messages, raised);
            // Each message is handed out once; a second call finds none.
            Assert.Empty(listener.GetMessages());

            sending.Close();
            // Closing the sending side must end the read loop within 5 s.
            Assert.True(reading.Join(5000));
            Assert.False(listener._Connected);
            server.Stop();
        }

        [Fact]
        public void NetLogWriteNamesAFrameWithoutSymbols()
        {
            var peer = new IPEndPoint(IPAddress.Loopback, 5300);
            // With true the line shows the local endpoint receiving from the peer, followed by
            // each byte and a comma.
            string line = Net.NetLogWrite(new byte[] { 7 }, true, peer, new IPEndPoint(IPAddress.Loopback, 4000), new StackFrame());
            Assert.EndsWith("127.0.0.1:4000 <= 127.0.0.1:5300 msg:7,", line);
        }
    }
}
