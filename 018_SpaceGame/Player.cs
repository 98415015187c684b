/*
 * Base for the local and network players. It adds a PlayerModel to the root panel, keeps a
 * velocity in positionDelta and a turn rate in angleDelta, and on each Update tests the next step
 * against the map, then damps and applies both deltas. Subclasses set the deltas before calling
 * base.Update, as LocalPlayer does from keys. An attached camera follows the position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ixroto;

namespace SpaceGame
{
    public class Player : ColObject, GameObject
    {
        public List<Patron> patrons;
        protected Panel rootPanel;
        protected Point positionDelta;
        public double rotationSensivity = 0.3;
        public double moveSensivity = 0.7;
        public double angleDelta;
        public Camera camera;
        private Map map;
        protected PlayerModel model;


        public enum PlayerState : byte
        {
            shooting,
            none
        }
        PlayerState playerstate = PlayerState.none;

        public PlayerState Playerstate
        {
            get { return playerstate; }
            set { playerstate = value; }
        }

        /// <summary>
        /// Patron adds itself to gameObjects and the panel, so no reference to it is kept here.
        /// </summary>
        public void Shoot(Vector vector)
        {
            new Patron(rootPanel, vector, position, map);
        }

        public Player(Panel rootPanel, Point position, Map map)
        {
            this.map = map;
            this.rootPanel = rootPanel;
            this.position = position;

            model = new PlayerModel();

            rootPanel.Children.Add(model);
        }


        public virtual void Update(Stopwatch timer)
        {
            updatePatrons();
            checkCollisions(timer);
            updatePositions(timer);
            updateTransform(model);
        }

        void updatePatrons()
        {
        }

        void checkCollisions(Stopwatch timer)
        {
            // The map is tested along the segment from oldPossition, the position before the last
            // move, to where this tick's velocity would lead.
            Point col = new Point(position.X + positionDelta.X, position.Y + positionDelta.Y);
            LineGeometry lineGeometry;
            Nullable<Point> collisionPoint;

            if ((collisionPoint = map.Collision(col, oldPossition, out lineGeometry)) != null)
            {
                // On a hit, the velocity becomes Physics.Reflect's result for the struck line and
                // the ship is put back at oldPossition, so updatePositions then moves it from
                // there with the new velocity.
                positionDelta = Physics.Reflect(positionDelta, lineGeometry);
                position = oldPossition;
            }
        }

        /// <summary>
        /// Needs a non-null collisionPoint and a Canvas root panel. It draws a 50×10 ellipse
        /// rotated by angle, plus a purple 10×10 dot centred on the point by the −5 offsets.
        /// </summary>
        private void drawCircle(Nullable<Point> collisionPoint, double angle, Color color)
        {
            Ellipse el = new Ellipse();
            el.Width = 50;
            el.Height = 10;
            TransformGroup group = new TransformGroup();
            group.Children.Add(new RotateTransform(angle, 5, 5));
            group.Children.Add(new TranslateTransform(collisionPoint.Value.X - 5, collisionPoint.Value.Y - 5));
            el.RenderTransform = group;
            el.Fill = new SolidColorBrush(color);
            (rootPanel as Canvas).Children.Add(el);

            el = new Ellipse();
            el.Width = 10;
            el.Height = 10;
            el.Fill = new SolidColorBrush(Colors.Purple);
            el.RenderTransform = new TranslateTransform(collisionPoint.Value.X - 5, collisionPoint.Value.Y - 5);
            (rootPanel as Canvas).Children.Add(el);
        }

        void updatePositions(Stopwatch timer)
        {
            // Damping per tick: a 0.7 push decays to 0.679 before it moves the ship, then to 0.659
            // the next tick; turning fades faster, at 0.93.
            angleDelta *= 0.93;
            Angle += angleDelta;

            positionDelta.X *= 0.97;
            positionDelta.Y *= 0.97;

            oldPossition = position;
            position = new Point(position.X + positionDelta.X, position.Y + positionDelta.Y);

            if (camera != null) camera.position = position;
        }
    }
}
