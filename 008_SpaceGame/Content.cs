/*
 * Holds the shared sprite sheets, sound sources and font as static fields. Game.LoadContent fills
 * them at start-up and sprites such as Explossion, Tropper and Turret read them, so they stay null
 * until that load has run.
 */
using SdlDotNet.Graphics;
using IrrKlang;

namespace SpaceGame
{
    public static class Content
    {
        public static SurfaceCollection _Tropper;
        public static SurfaceCollection _Turret;
        public static ISoundSource _ISoundShipExp;
        public static ISoundSource _ISoundPatronFly;
        public static ISoundSource _ISoundPatronShoot;        
        public static ISoundSource _ISoundSourceExp;        
        public static ISoundSource _ISoundSourceFly;
        public static ISoundSource _ISoundBotFly;
        public static SurfaceCollection _SpaceShipSurface;
        public static SurfaceCollection _PatronSurface;
        public static SurfaceCollection _Bot;        
        public static SurfaceCollection _Explossion;
        public static SurfaceCollection _Gaz;
        public static Font _Font;
    }
}
