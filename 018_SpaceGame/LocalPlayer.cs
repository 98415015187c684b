/*
 * Turns keyboard state into motion for the locally controlled player. Each Update first adds W/S
 * thrust and A/D turning to the velocity fields, then lets Player.Update handle collision, damping
 * and movement.
 */
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using ixroto;

namespace SpaceGame
{
    public class LocalPlayer : Player
    {
        public UserKeyboard userKeyboard = new UserKeyboard();
        public UDPIRCNetwork udpIrcNetwork;

        public LocalPlayer(Panel rootPanel, Point position, Map map)
            : base(rootPanel, position, map)
        {
        }
        private void updateKeyboard(System.Diagnostics.Stopwatch timer)
        {
            if (userKeyboard.isKeyDown(Key.W))
            {
                RotateTransform rt = new RotateTransform(Angle);
                // Rotates the thrust vector by Angle degrees: at Angle 90, (0.7, 0) becomes (0,
                // 0.7), so W pushes along the heading and S, with the negated vector, pushes the
                // opposite way.
                Point forward = rt.Transform(new Point(moveSensivity, 0));
                positionDelta.X += forward.X;
                positionDelta.Y += forward.Y;
            }
            if (userKeyboard.isKeyDown(Key.S))
            {
                RotateTransform rt = new RotateTransform(Angle);
                Point forward = rt.Transform(new Point(-moveSensivity, 0));
                positionDelta.X += forward.X;
                positionDelta.Y += forward.Y;
            }
            if (userKeyboard.isKeyDown(Key.D))
            {
                // Turning builds up in angleDelta for each tick a key is held;
                // Player.updatePositions decays it by 0.93 before adding it to Angle.
                angleDelta += rotationSensivity;
            }
            if (userKeyboard.isKeyDown(Key.A))
            {
                angleDelta -= rotationSensivity;
            }
        }


        public override void Update(System.Diagnostics.Stopwatch timer)
        {
            updateKeyboard(timer);
            base.Update(timer);
        }
    }
}
