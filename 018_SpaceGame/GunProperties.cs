/*
 * Carries a gun's parton count, which addProps sums when guns combine.
 */
namespace SpaceGame
{
    public class GunProperties
    {
        public int Partons;
        public GunProperties()
        {

        }
    }
}
