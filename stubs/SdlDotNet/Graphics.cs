// Stand-in for SDL.NET's surfaces, fonts and video window (SdlDotNet.Graphics): a surface is a
// System.Drawing bitmap, and the video screen is shown in a Windows Forms window.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SdlDotNet.Graphics.Primitives;
using SdlDotNet.Graphics.Sprites;

namespace SdlDotNet.Graphics
{
    public class Surface
    {
        internal Bitmap Bitmap;

        public Surface(string file)
        {
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
            {
                Bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(Bitmap))
                    g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
            }
        }

        public Surface(int width, int height)
        {
            Bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            Fill(Color.Black);
        }

        internal Surface(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public int Width { get { return Bitmap.Width; } }
        public int Height { get { return Bitmap.Height; } }

        /// <summary>
        /// Every drawing call holds the bitmap, so a network thread may draw while the loop does.
        /// </summary>
        internal void Paint(Action<System.Drawing.Graphics> paint)
        {
            lock (Bitmap)
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(Bitmap))
                {
                    g.SmoothingMode = SmoothingMode.None;
                    paint(g);
                }
            }
        }

        public void Fill(Color color)
        {
            Paint(g => g.Clear(color));
        }

        public void Blit(Surface source)
        {
            Blit(source, new Point());
        }

        /// <summary>
        /// Copies only the part that falls on this surface.
        /// </summary>
        public void Blit(Surface source, Point destination)
        {
            Rectangle target = Rectangle.Intersect(new Rectangle(destination, source.Bitmap.Size),
                new Rectangle(Point.Empty, Bitmap.Size));
            if (target.IsEmpty) return;
            Rectangle from = new Rectangle(target.X - destination.X, target.Y - destination.Y, target.Width, target.Height);
            lock (source.Bitmap)
                Paint(g => g.DrawImage(source.Bitmap, target, from, GraphicsUnit.Pixel));
        }

        /// <summary>
        /// Draws the sprites, the lowest Z first.
        /// </summary>
        public void Blit(SpriteCollection sprites)
        {
            foreach (Sprite sprite in sprites.OrderBy(sprite => sprite.Z))
                Blit(sprite, new Point(sprite.X, sprite.Y));
        }

        public Surface CreateStretchedSurface(Size size)
        {
            Surface stretched = new Surface(new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb));
            lock (Bitmap)
                stretched.Paint(g => g.DrawImage(Bitmap, new Rectangle(Point.Empty, size)));
            return stretched;
        }

        public void Blit(Sprite sprite, Point destination)
        {
            Surface surface = sprite.Surface;
            if (surface != null) Blit(surface, destination);
        }

        public Color GetPixel(Point point)
        {
            lock (Bitmap)
                return Bitmap.GetPixel(point.X, point.Y);
        }

        public void Draw(IPrimitive primitive, Color color)
        {
            Draw(primitive, color, false, false);
        }

        /// <summary>
        /// A textured polygon is filled with its texture and outlined in the colour.
        /// </summary>
        public void Draw(IPrimitive primitive, Color color, bool antiAlias, bool fill)
        {
            Paint(g =>
            {
                if (antiAlias) g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Pen pen = new Pen(color))
                using (Brush brush = new SolidBrush(color))
                {
                    if (primitive is TexturedPolygon && fill)
                    {
                        TexturedPolygon polygon = (TexturedPolygon)primitive;
                        using (TextureBrush texture = new TextureBrush(polygon.Texture.Bitmap))
                        {
                            texture.TranslateTransform(polygon.Offset.X, polygon.Offset.Y);
                            g.FillPolygon(texture, polygon.ToArray());
                        }
                        g.DrawPolygon(pen, polygon.ToArray());
                    }
                    else if (primitive is Line)
                    {
                        Line line = (Line)primitive;
                        g.DrawLine(pen, line.Point1, line.Point2);
                    }
                    else if (fill)
                        g.FillPolygon(brush, ((Polygon)primitive).ToArray());
                    else
                        g.DrawPolygon(pen, ((Polygon)primitive).ToArray());
                }
            });
        }

        /// <summary>
        /// On the video screen, shows what was drawn in the window.
        /// </summary>
        public void Update()
        {
            if (this == Video.Screen && Video.Window != null) Video.Window.Show(this);
        }
    }

    public class Font
    {
        internal System.Drawing.Font DrawingFont;

        /// <summary>
        /// Text is drawn with the system's font of the file's family (Mono draws no glyphs from a
        /// font file that is not installed).
        /// </summary>
        public Font(string file, int pointSize)
        {
            using (PrivateFontCollection fonts = new PrivateFontCollection())
            {
                fonts.AddFontFile(Path.GetFullPath(file));
                DrawingFont = new System.Drawing.Font(fonts.Families[0].Name, pointSize, GraphicsUnit.Pixel);
            }
        }
    }

    public static class Video
    {
        public static Surface Screen;
        internal static VideoWindow Window;

        public static Surface SetVideoMode(int width, int height)
        {
            return SetVideoMode(width, height, false, false, false);
        }

        /// <summary>
        /// Opens the window, or sets the one already open to the new mode. OpenGL is not used.
        /// </summary>
        public static Surface SetVideoMode(int width, int height, bool resizable, bool openGL, bool fullScreen)
        {
            Screen = new Surface(width, height);
            if (Window == null) Window = new VideoWindow();
            Window.FormBorderStyle = resizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
            if (fullScreen)
            {
                // The screen shown whole, borderless at the display's top-left.
                Window.FormBorderStyle = FormBorderStyle.None;
                Window.StartPosition = FormStartPosition.Manual;
                Window.Location = Point.Empty;
            }
            if (Window.ClientSize != new Size(width, height))
                Window.ClientSize = new Size(width, height);
            Window.Show();
            return Screen;
        }
    }

    /// <summary>
    /// The window the video screen is shown in; its input feeds Keyboard, Mouse and Events.
    /// </summary>
    internal class VideoWindow : Form
    {
        private Bitmap shown;

        public VideoWindow()
        {
            Text = AppDomain.CurrentDomain.FriendlyName;
            DoubleBuffered = true;
        }

        internal void Show(Surface screen)
        {
            lock (screen.Bitmap)
            {
                if (shown != null) shown.Dispose();
                shown = (Bitmap)screen.Bitmap.Clone();
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (shown != null) e.Graphics.DrawImageUnscaled(shown, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Input.Keyboard.Pressed[(int)e.KeyCode & 0xFF] = true;
            Core.Events.CallKeyboardDown((Input.Key)(e.KeyCode & Keys.KeyCode));
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            Input.Keyboard.Pressed[(int)e.KeyCode & 0xFF] = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Input.Mouse.MousePosition = e.Location;
            Core.Events.CallMouseMotion();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Core.Events.CallMouseButton(e.Button, true);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Core.Events.CallMouseButton(e.Button, false);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Video.Screen != null && ClientSize != new Size(Video.Screen.Width, Video.Screen.Height))
                Core.Events.CallVideoResize(ClientSize);
        }
    }
}
