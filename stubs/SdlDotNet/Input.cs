// Stand-in for SDL.NET's input state (SdlDotNet.Input), fed by the video window.
using System;
using System.Drawing;

namespace SdlDotNet.Input
{
    /// <summary>
    /// The keys the games read, numbered as Windows Forms numbers them.
    /// </summary>
    public enum Key
    {
        Space = 32,
        Escape = 27,
        A = 65,
        D = 68,
        S = 83,
        W = 87,
    }

    public class KeyboardEventArgs : EventArgs
    {
        public Key Key;
    }

    public enum MouseButton
    {
        None,
        PrimaryButton,
    }

    public class MouseButtonEventArgs : EventArgs
    {
        public MouseButton Button;
        public bool ButtonPressed;
    }

    public class MouseMotionEventArgs : EventArgs
    {
    }

    public static class Keyboard
    {
        internal static bool[] Pressed = new bool[256];

        public static bool IsKeyPressed(Key key)
        {
            return Pressed[(int)key];
        }
    }

    public static class Mouse
    {
        public static Point MousePosition { get; internal set; }
        private static Point lastRead;

        /// <summary>
        /// How far the mouse moved since the last call.
        /// </summary>
        public static Point MousePositionChange
        {
            get
            {
                Point change = new Point(MousePosition.X - lastRead.X, MousePosition.Y - lastRead.Y);
                lastRead = MousePosition;
                return change;
            }
        }
    }
}
