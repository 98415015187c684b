/*
 * Accepts TCP connections through a background waiting thread and drives every client from one
 * polling loop. The constructor moves the working directory up three levels and records the PNG
 * files there in random order, as names only, for clients to receive. Each pass of Start gives new
 * connections a slot and id in the shared client array, starts them, then updates all live clients
 * and sleeps 10 ms.
 */
using System;
using System.Linq;
using System.Threading;
using ixroto;
using ixroto.Tcp;
using System.IO;

namespace Server
{
    public class Server
    {
        /// <summary>
        /// Ids are indexes into this array, so there can be at most 255 clients; each Client gets
        /// this same array.
        /// </summary>
        private readonly Client[] _Clients = new Client[255];
        private readonly int _Port;
        public static int _Serverid=254;
        public static string[] _Files;
        public Server(int _Port)
        {
            string _Path = Path.GetFullPath("../../../");
            Directory.SetCurrentDirectory(_Path);

            string[] _MapFiles = Directory.GetFiles(_Path,"*.png");
            var _Random = new Random ();
            // Sorting on a random key per file shuffles the list.
            _Files = _MapFiles.OrderBy (_File=> _Random.Next()).Select (_File => Path.GetFileName (_File)).ToArray ();
            this._Port=_Port;
            

        }
        public void Start()
        {
            DConsole.WriteLine("Started");
            ClientWait _ClientsWait = new ClientWait();
            _ClientsWait._Port = _Port;

            Thread _ClientWaitThread = new Thread(_ClientsWait.Start) { Name = "ClientWait" };
            _ClientWaitThread.Start();

            while (true)
            {
                System.Collections.Generic.List<System.Net.Sockets.TcpClient> _TcpClients=_ClientsWait.GetClients();
                foreach (System.Net.Sockets.TcpClient _TcpClient in _TcpClients)
                {
                    Client _Client = new Client();
                    _Client._Clients = _Clients;
                    int _Id = Arrays.putToNextFreePlace(_Client, _Clients);
                    DConsole.WriteLine("Client Conneted:" + _Id );
                    _Client._id = _Id;
                    _Client.Start(_TcpClient);
                }
                foreach (Client _Client in _Clients)if (_Client != null) _Client.Update();
                Thread.Sleep(10);
            }
        }
    }
}
