/*
 * Shifts the given panel so the camera's world position is shown at the centre of the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SpaceGame
{
    public class Camera : GameObject
    {
        private Panel rootPanel;
        private Window1 window;
      
        public Point position = new Point(0, 0);

        public Camera(Panel rootPanel,Window1 window)
        {
            this.window = window;
            this.rootPanel = rootPanel;

        }

        public void Update(System.Diagnostics.Stopwatch timer)
        {
            // For example, position (100,50) in an 800x600 window gives an offset of (300,250),
            // which puts that point at (400,300), the centre.
            rootPanel.RenderTransform = new TranslateTransform(-position.X + window.ActualWidth / 2, -position.Y + window.ActualHeight / 2);
        }


    }

}
