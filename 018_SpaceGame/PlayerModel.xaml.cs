using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SpaceGame
{
    /// <summary>
    /// The Playermodel class
    /// Mainly used for giving the Playeryour own XAML file.
    /// </summary>
    public partial class PlayerModel : UserControl
    {
        /// <summary>
        /// The instantiator for the PlayerModel class.
        /// </summary>
        public PlayerModel()
        {
            // Loads the XAML layout; it must run before any named element of this control is used.
            InitializeComponent();
        }
    }
}
