// Stand-in for SDL.NET's event loop and timer (SdlDotNet.Core): the loop runs the video window's
// messages and raises Tick until the window closes.
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SdlDotNet.Graphics;
using SdlDotNet.Input;

namespace SdlDotNet.Core
{
    public class TickEventArgs : EventArgs
    {
        public float SecondsElapsed;
        public int Fps;
    }

    public static class Timer
    {
        private static Stopwatch started = Stopwatch.StartNew();

        public static float SecondsElapsed { get { return (float)started.Elapsed.TotalSeconds; } }
    }

    public static class Events
    {
        public static event EventHandler<TickEventArgs> Tick;
        internal static event EventHandler<KeyboardEventArgs> KeyboardDown;

        /// <summary>
        /// About 60 ticks a second until the window is closed.
        /// </summary>
        public static void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            while (Video.Window != null && Video.Window.Visible)
            {
                Application.DoEvents();
                double now = clock.Elapsed.TotalSeconds;
                var args = new TickEventArgs { SecondsElapsed = (float)(now - last) };
                args.Fps = args.SecondsElapsed > 0 ? (int)(1 / args.SecondsElapsed) : 0;
                last = now;
                if (Tick != null) Tick(null, args);
                int wait = (int)((now + 1.0 / 60 - clock.Elapsed.TotalSeconds) * 1000);
                if (wait > 0) Thread.Sleep(wait);
            }
        }

        internal static void CallKeyboardDown(Key key)
        {
            if (KeyboardDown != null) KeyboardDown(null, new KeyboardEventArgs { Key = key });
        }
    }
}
