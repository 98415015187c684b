/*
 * Reads one screen pixel's color through GDI by taking a device context, sampling it and then
 * releasing it.
 */
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace ixroto
{
    public class Win32
    {
        [DllImport("gdi32")]
        private static extern int GetPixel(int hdc, int nXPos, int nYPos);
        [DllImport("user32")]
        private static extern int GetWindowDC(int hwnd);
        [DllImport("user32")]
        private static extern int GetCursorPos(out POINTAPI lpPoint);
        [DllImport("user32")]
        private static extern int ReleaseDC(int hWnd, int hDC);

        private struct POINTAPI
        {
            public uint X;
            public uint Y;
        }

        public static System.Windows.Media.Color GetPixelColor(Point point)
        {
            POINTAPI p;
            p.X = 0;
            p.Y = 0;

            // A null window handle asks for the device context of the whole screen.
            int hwnd = GetWindowDC(0);
            int col = GetPixel(hwnd, (int)point.X, (int)point.Y);
            // Releasing right after sampling keeps each call from holding a device context.
            ReleaseDC(0, hwnd);

            // GetPixel returns a COLORREF laid out as 0x00BBGGRR, so red is the low byte:
            // 0x00FF8000 gives blue 255, green 128 and red 0.
            byte b = (byte)((col >> 16) & 0xFF);
            byte g = (byte)((col >> 8) & 0xFF);
            byte r = (byte)((col) & 0xFF);

            return System.Windows.Media.Color.FromRgb(r,g,b);
        }
    }
}
