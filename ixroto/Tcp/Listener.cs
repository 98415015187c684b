using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Threading;
namespace ixroto.Tcp
{
      public class Listener
      {
            /// <summary>
            /// Swaps in a fresh list under the lock, so each message is returned once while the
            /// reader keeps filling the new list.
            /// </summary>
            public List<byte[]> GetMessages()
            {
                  lock ("Get")
                  {
                        List<byte[]> _OldMessages = _Messages;
                        this._Messages = new List<byte[]>();
                        return _OldMessages;
                  }
            }
            List<byte[]> _Messages = new List<byte[]>();
            public TcpClient _TcpClient;
            public event System.Action<byte[]> _onReceive;
            public bool _Connected
            {
                  get
                  {
                        return _TcpClient.Connected;
                  }
            }
            /// <summary>
            /// Blocks, reading until the connection drops, so run it on its own thread.
            /// </summary>
            public void start()
            {
                  _TcpClient.ReceiveBufferSize = 100;
                  _TcpClient.SendBufferSize = 100;
                  NetworkStream _Stream;
                  try
                  {
                        _Stream = _TcpClient.GetStream();
                  }
                  // The peer left before listening began, and a failed send already marked the
                  // client not connected, as _Connected tells; which of the two the check throws
                  // depends on when that send fails.
                  catch (System.InvalidOperationException)
                  {
                        return;
                  }
                  catch (IOException)
                  {
                        return;
                  }
                  BinaryReader _Reader = new BinaryReader(_Stream);
                  while (_TcpClient.Connected)
                  {
                        try
                        {
                              // A message is a one-byte length followed by that many bytes; a zero
                              // length queues an empty array.
                              byte _Length = _Reader.ReadByte();
                              byte[] _buffer = _Reader.ReadBytes(_Length);
                              // At end of stream this returns fewer bytes than the length says: that
                              // message is cut short, and is not queued.
                              if (_buffer.Length < _Length) throw new EndOfStreamException();
                              lock ("Get")
                              {
                                    _Messages.Add(_buffer);
                              }
                              if (_onReceive != null) _onReceive(_buffer);
                        }
                        catch (EndOfStreamException)
                        {
                              // The peer closed the connection: closing ours lets _Connected
                              // tell it and ends the loop; no send runs meanwhile (see Sender).
                              lock (_TcpClient) _TcpClient.Close();
                        }
                        catch (System.Net.Sockets.SocketException)
                        {
                        }
                        catch (System.IO.IOException)
                        { }
                        System.Threading.Thread.Sleep(1);
                  }
            }
      }
}
