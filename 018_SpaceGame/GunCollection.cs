/*
 * Keeps up to 20 guns in a fixed array indexed by id; the constructor fills slot 0 with an UziGun.
 * ShootingState and Update are forwarded to the gun at currentGun.
 */
namespace SpaceGame
{
    public class GunCollection
    {
        public int currentGun = 0;
        Gun[] guns = new Gun[20];
        
        public enum GunsEnum : byte
        {
            UziGun, LaserGun
        }
             
        public int NextGun()
        {
            return currentGun;
        }
        public int PrevGun()
        {
            return currentGun;
        }
        public void AddGun(int id, GunProperties props)
        {
            // The slot at id must already hold a gun, whose parton count grows by props.Partons.
            guns[id].addProps(props);
        }
        public GunCollection()
        {
            guns[0] = new UziGun();
        }

        public GunState ShootingState { set { guns[currentGun].ShootingState = value; } }

        public void Update(System.Diagnostics.Stopwatch timer)
        {
            guns[currentGun].Update(timer);
        }
    }
}
