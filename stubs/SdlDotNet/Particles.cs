// Stand-in for SDL.NET's particle effects (SdlDotNet.Particles): a plain stand-in that keeps the
// emitters' settings and draws no particles.
using System.Drawing;

namespace SdlDotNet.Particles
{
    public class ParticleSystem
    {
        public void Update()
        {
        }

        public void Render(Graphics.Surface surface)
        {
        }
    }

    public class ParticleRectangle
    {
        public static int _OffsetX;
        public static int _OffsetY;
    }
}

namespace SdlDotNet.Particles.Emitters
{
    public class ParticleRectangleEmitter
    {
        public float X, Y;
        public float Frequency, Life, LifeMin, LifeMax, LifeFullMin, LifeFullMax, SpeedMin, SpeedMax;
        public float DirectionMin, DirectionMax;
        public Color ColorMin, ColorMax;
        public SizeF MinSize, MaxSize;
        public bool Emitting = true;

        public ParticleRectangleEmitter()
        {
        }

        public ParticleRectangleEmitter(ParticleSystem system)
        {
        }

        public ParticleRectangleEmitter(ParticleSystem system, SizeF minSize, SizeF maxSize)
        {
            MinSize = minSize;
            MaxSize = maxSize;
        }
    }
}
