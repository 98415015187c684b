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

    public class VideoResizeEventArgs : EventArgs
    {
        public int Width;
        public int Height;
    }

    public class Vector
    {
        public float X;
        public float Y;

        /// <summary>
        /// A vector of the length pointing at the angle in degrees, clockwise from the X axis on
        /// the screen.
        /// </summary>
        public static Vector FromDirection(int degrees, float length)
        {
            double radians = degrees * Math.PI / 180;
            return new Vector { X = (float)(Math.Cos(radians) * length), Y = (float)(Math.Sin(radians) * length) };
        }
    }

    public static class Events
    {
        public static event EventHandler<TickEventArgs> Tick;
        public static event EventHandler<KeyboardEventArgs> KeyboardDown;
        public static event EventHandler<VideoResizeEventArgs> VideoResize;
        public static event EventHandler<MouseMotionEventArgs> MouseMotion;
        internal static event EventHandler<MouseButtonEventArgs> MouseButton;

        public static void Close()
        {
            Video.Window.Close();
        }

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

        internal static void CallMouseMotion()
        {
            if (MouseMotion != null) MouseMotion(null, new MouseMotionEventArgs());
        }

        internal static void CallMouseButton(MouseButtons button, bool pressed)
        {
            var args = new MouseButtonEventArgs
            {
                Button = button == MouseButtons.Left ? Input.MouseButton.PrimaryButton : Input.MouseButton.None,
                ButtonPressed = pressed,
            };
            if (MouseButton != null) MouseButton(null, args);
        }

        internal static void CallVideoResize(System.Drawing.Size size)
        {
            if (VideoResize != null) VideoResize(null, new VideoResizeEventArgs { Width = size.Width, Height = size.Height });
        }
    }
}
