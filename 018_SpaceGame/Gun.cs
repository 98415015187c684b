/*
 * Holds the abstract gun base, which owns a GunProperties with a parton count, and UziGun, which
 * starts with 100 partons and keeps its shooting state in the protected base field. UziGun's
 * Update does nothing.
 */
namespace SpaceGame
{
    public abstract partial class Gun
    {
        public GunProperties properties;

        protected GunState shootingState;

        public Gun()
        {
            properties = new GunProperties();
        }

        /// <summary>
        /// Abstract so each subclass decides where the state lives; UziGun reads and writes
        /// shootingState directly.
        /// </summary>
        public abstract GunState ShootingState { get; set; }

        public abstract void Update(System.Diagnostics.Stopwatch timer);

        /// <summary>
        /// Another gun of this kind picked up: its partons are added to these.
        /// </summary>
        public void addProps(GunProperties props)
        {
            properties.Partons += props.Partons;
        }
    }

    public class UziGun : Gun
    {
        public UziGun()
            : base()
        {
            properties.Partons = 100;
        }

        public override void Update(System.Diagnostics.Stopwatch timer)
        {
        }

        public override GunState ShootingState
        {
            get
            {
                return shootingState;
            }
            set
            {
                shootingState = value;
            }
        }
    }
}
