using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>
    /// Debian's ngircd on 127.0.0.1:6667 with the config under tests/irc, started for a test class.
    /// </summary>
    public class IrcServer : IDisposable
    {
        readonly Process server;

        public IrcServer()
        {
            server = Process.Start(new ProcessStartInfo("/usr/sbin/ngircd",
                "-n -f \"" + Path.Combine(Parts.Root, "tests", "irc", "ngircd.conf") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            Parts.Connect(6667).Close();
        }

        public void Dispose()
        {
            Parts.Stop(server);
        }
    }

    /// <summary>
    /// Collects what an event hands on, for a test to wait for.
    /// </summary>
    class Seen<T>
    {
        readonly BlockingCollection<T> items = new BlockingCollection<T>();

        public void Add(T item)
        {
            items.Add(item);
        }

        public T Next()
        {
            T item;
            if (!items.TryTake(out item, 10000)) throw new TimeoutException();
            return item;
        }

        public bool None()
        {
            T item;
            return !items.TryTake(out item, 500);
        }
    }
}
