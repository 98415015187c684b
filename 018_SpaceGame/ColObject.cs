using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace SpaceGame
{
    /// <summary>
    /// ColObject is an gameobject with collision
    /// </summary>
    public abstract class ColObject
    {
        private double angle;
        /// <summary>
        /// Angle in Degrees
        /// </summary>
        public double Angle
        {
            get { return angle; }
            // Adding 360 before the modulo maps inputs from -360 upward into 0..360, so -90
            // becomes 270 and 370 becomes 10.
            set { angle = (value + 360) % 360; }
        }
        public Point position;
        /// <summary>
        /// Stores the oldPossition for collisiondetection
        /// </summary>
        protected Point oldPossition;
        /// <summary>
        /// Updates the rotation and location of the gameobject
        /// <param name="model">the model of the owner</param>
        /// </summary>
        protected void updateTransform(FrameworkElement model)
        {
            TransformGroup group = new TransformGroup();
            // The rotation about the model centre is applied first, then the shift places that
            // centre on position.
            RotateTransform rot = new RotateTransform(Angle, model.ActualWidth/2, model.ActualHeight/2);
            TranslateTransform trans = new TranslateTransform(position.X - model.ActualWidth/2, position.Y - model.ActualHeight/2);
            group.Children.Add(rot);
            group.Children.Add(trans);
            model.RenderTransform = group;
        }
    }
}
