// Stand-in for SDL.NET's sprites (SdlDotNet.Graphics.Sprites): a sprite is a surface drawn at a
// place; a text sprite renders its text with a font; an animated sprite shows one frame of its
// surfaces at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SdlDotNet.Core;
using SdlDotNet.Input;

namespace SdlDotNet.Graphics.Sprites
{
    public class Sprite
    {
        public int X;
        public int Y;
        public int Z;

        public virtual Surface Surface { get; set; }

        public int Width { get { return Surface.Width; } }
        public int Height { get { return Surface.Height; } }

        public virtual void Update(TickEventArgs args)
        {
        }

        public virtual void Update(KeyboardEventArgs args)
        {
        }

        public virtual void Update(MouseButtonEventArgs args)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }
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
                    Surface surface = new Surface(new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1)));
                    surface.Paint(s => s.DrawString(Text, font.DrawingFont, Brushes.White, 0, 0));
                    return surface;
                }
            }
        }
    }

    public class AnimatedSprite : Sprite
    {
        public Dictionary<string, AnimationCollection> Animations = new Dictionary<string, AnimationCollection>();
        public bool Animate;
        private int frame;

        public AnimatedSprite(SurfaceCollection surfaces, Point position)
        {
            Animations["Default"] = new AnimationCollection(surfaces);
            X = position.X;
            Y = position.Y;
        }

        /// <summary>
        /// An animation that does not loop stops at its frame count, showing its last frame.
        /// </summary>
        public int Frame
        {
            get { return frame; }
            set
            {
                int count = Animations["Default"].Count;
                frame = Animations["Default"].Loop ? value % count : Math.Min(value, count);
            }
        }

        public override Surface Surface
        {
            get
            {
                AnimationCollection animation = Animations["Default"];
                return animation.Surfaces[Math.Min(frame, animation.Count - 1)];
            }
        }

        /// <summary>
        /// Shows the next frame each tick while Animate is set.
        /// </summary>
        public override void Update(TickEventArgs args)
        {
            if (Animate) Frame = frame + 1;
        }
    }

    public class SpriteCollection : IEnumerable<Sprite>
    {
        private List<Sprite> sprites = new List<Sprite>();

        public void Add(Sprite sprite)
        {
            sprites.Add(sprite);
        }

        public void Add(SpriteCollection collection)
        {
            sprites.AddRange(collection.sprites);
        }

        public void Remove(Sprite sprite)
        {
            sprites.Remove(sprite);
        }

        public void Remove(SpriteCollection collection)
        {
            foreach (Sprite sprite in collection.sprites) sprites.Remove(sprite);
        }

        public bool Contains(Sprite sprite)
        {
            return sprites.Contains(sprite);
        }

        public void Clear()
        {
            sprites.Clear();
        }

        public IEnumerator<Sprite> GetEnumerator()
        {
            return sprites.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Each tick, keyboard or mouse button event is handed to the sprites in the collection then.
        /// </summary>
        public void EnableTickEvent()
        {
            Events.Tick += (sender, args) => { foreach (Sprite sprite in sprites.ToArray()) sprite.Update(args); };
        }

        public void EnableKeyboardEvent()
        {
            Events.KeyboardDown += (sender, args) => { foreach (Sprite sprite in sprites.ToArray()) sprite.Update(args); };
        }

        public void EnableMouseButtonEvent()
        {
            Events.MouseButton += (sender, args) => { foreach (Sprite sprite in sprites.ToArray()) sprite.Update(args); };
        }
    }
}

namespace SdlDotNet.Graphics
{
    public class SurfaceCollection
    {
        internal List<Surface> Surfaces = new List<Surface>();

        /// <summary>
        /// Cuts the sheet into frames of the size, row by row.
        /// </summary>
        public void Add(Surface sheet, Size frameSize)
        {
            for (int y = 0; y + frameSize.Height <= sheet.Height; y += frameSize.Height)
                for (int x = 0; x + frameSize.Width <= sheet.Width; x += frameSize.Width)
                {
                    Surface frame = new Surface(new Bitmap(frameSize.Width, frameSize.Height));
                    frame.Blit(sheet, new Point(-x, -y));
                    Surfaces.Add(frame);
                }
        }
    }

    public class AnimationCollection
    {
        internal List<Surface> Surfaces;
        public bool Loop = true;

        internal AnimationCollection(SurfaceCollection surfaces)
        {
            Surfaces = surfaces.Surfaces;
        }

        public int Count { get { return Surfaces.Count; } }
    }
}
