using System;
using System.Net.Sockets;
namespace ixroto.Tcp
{
      public class Sender
      {
            public TcpClient _TcpClient;
            public void Send(byte[] _buffer)
            {
                  // Nothing is sent once the client reports it is disconnected. The lock keeps the
                  // reader from closing the socket between this check and the send, where the send
                  // would meet a disposed socket, or mark a closed one connected again.
                  lock (_TcpClient)
                  if (_TcpClient.Connected)
                  {
                        try
                        {
                              // The length prefix is one byte, so buffers must be at most 255
                              // bytes; a longer length wraps, e.g. 300 is sent as 44.
                              byte[] _Length = new byte[1] { (byte)_buffer.Length };
                              if (_TcpClient.Client.Send(_Length) != _Length.Length)
                                    System.Diagnostics.Debugger.Break();
                              if (_TcpClient.Client.Send(_buffer) != _buffer.Length)
                                    System.Diagnostics.Debugger.Break();
                        }
                        catch (SocketException _Exception)
                        {
                              System.Console.WriteLine(_Exception.Message);
                        }
                  }
            }
      }
}
