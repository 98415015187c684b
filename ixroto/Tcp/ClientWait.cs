using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Collections.Generic;
namespace ixroto.Tcp
{
      public class ClientWait
      {
            public int _Port;
            /// <summary>
            /// Blocks forever accepting connections, so it needs its own thread.
            /// </summary>
            public void Start()
            {
                  TcpListener _Listener = new TcpListener(IPAddress.Any, _Port);
                  _Listener.Start();
                  while (true)
                  {
                        TcpClient _Client = _Listener.AcceptTcpClient();
                        lock ("clientwait")
                        {
                              _TcpClients.Add(_Client);
                        }
                        Thread.Sleep(10);
                  }
            }
            List<TcpClient> _TcpClients = new List<TcpClient>();
            /// <summary>
            /// Swaps in a fresh list under the lock, so each accepted client is handed out once and
            /// the caller owns the returned list.
            /// </summary>
            public List<TcpClient> GetClients()
            {
                  lock ("clientwait")
                  {
                        List<TcpClient> _Clients = _TcpClients;
                        _TcpClients = new List<TcpClient>();
                        return _Clients;
                  }
            }
      }
}
