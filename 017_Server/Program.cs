/*
 * Starts a server on TCP port 5300; Start loops forever, so Main never returns.
 */
using System.Net.Sockets;
using ixroto;
using ixroto.Tcp;

namespace Server
{
    class Program
    {
        static void Main()
        {
            Server _Server = new Server(5300);
            _Server.Start();
        }
    }
}
