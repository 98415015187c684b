/*
 * Plays a one-shot explosion animation with a positioned 3D sound at the given spot, and calls
 * Remove once the animation reaches its last frame.
 */
using SdlDotNet.Graphics.Sprites;
using SdlDotNet;
using SdlDotNet.Core;
using SdlDotNet.Input;
using SdlDotNet.Graphics;
using ixroto.drawing;
using IrrKlang;

namespace SpaceGame
{
    public class Explossion : SpriteObject
    {
        private int _Count;
        public Explossion(SurfaceCollection _SurfaceCollection,int _x,int _y,Map _Map):base(_x,_y,_SurfaceCollection,_Map)
        {
            _ISound = Game._ISoundEngine.Play3D(Content._ISoundSourceExp, _x, _y, 0f, false, false, true);
            Animate = true;
            AnimationCollection _Vals = Animations[ACTIONS.Default];
            _Vals.Loop = false;
            // Stores the frame count of the non-looping default animation; Update calls Remove
            // when Frame equals this count.
            _Count = _Vals.Count;
        }

        public override void Update(TickEventArgs args)
        {
            UpdatePositions();
            if (_Count == Frame)
            {
                Remove();
            }
            base.Update(args);
        }
    }
}
