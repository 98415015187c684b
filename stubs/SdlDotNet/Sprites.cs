// Stand-in for SDL.NET's sprites (SdlDotNet.Graphics.Sprites): a sprite is a surface drawn at a
// place; a text sprite renders its text with a font.
using System.Drawing;

namespace SdlDotNet.Graphics.Sprites
{
    public class Sprite
    {
        public virtual Surface Surface { get; set; }
    }

    public class TextSprite : Sprite
    {
        private Font font;
        public string Text = "";

        public TextSprite(Font font)
        {
            this.font = font;
        }

        public TextSprite(string text, Font font)
        {
            this.font = font;
            Text = text;
        }

        /// <summary>
        /// The text in white on a clear surface of its size.
        /// </summary>
        public override Surface Surface
        {
            get
            {
                using (Bitmap measure = new Bitmap(1, 1))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(measure))
                {
                    Size size = Size.Ceiling(g.MeasureString(Text, font.DrawingFont));
                    Surface surface = new Surface(System.Math.Max(size.Width, 1), System.Math.Max(size.Height, 1));
                    surface.Paint(s => s.DrawString(Text, font.DrawingFont, Brushes.White, 0, 0));
                    return surface;
                }
            }
        }
    }
}
