// Stand-in for the irrKlang sound engine, a sound device: it keeps what the game sets and plays
// nothing.
namespace IrrKlang
{
    public class Vector3D
    {
        public float X, Y, Z;

        public Vector3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class ISoundSource
    {
    }

    public class ISound
    {
        public Vector3D Position;
        public float Volume = 1;
        public float PlaybackSpeed = 1;
        public float MaxDistance;

        public void Stop()
        {
        }
    }

    public class ISoundEngine
    {
        public float SoundVolume = 1;

        public ISoundSource AddSoundSourceFromFile(string file)
        {
            return new ISoundSource();
        }

        public ISound Play3D(ISoundSource source, float x, float y, float z, bool loop, bool startPaused, bool track)
        {
            return new ISound { Position = new Vector3D(x, y, z) };
        }

        public void SetListenerPosition(Vector3D position, Vector3D lookDirection)
        {
        }
    }
}
