/*
 * A short-lived projectile drawn as a 10-pixel black circle. The constructor scales the direction
 * by speed, registers itself in the shared GameEngine.gameObjects list and on the panel, and
 * starts a 2-second timer. Each Update checks the last step against the map, then advances and
 * redraws. A hit or the timer calls remove, which stops the timer and undoes both registrations.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;

namespace SpaceGame
{
    public class Patron : ColObject, GameObject
    {
        Ellipse elipse;
        int speed = 20;
        Panel panel;
        Vector move;
        Map map;
        DispatcherTimer timer = new DispatcherTimer();
        public Patron(Panel panel, Vector move, Point position, Map map)
        {
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(2);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            this.map = map;
            this.panel = panel;
            // With speed 20, a unit direction (1, 0) moves the patron 20 units per Update.
            this.move = new Vector(move.X * speed, move.Y * speed);
            this.position = position;

            elipse = createEllipse();
            GameEngine.gameObjects.Add(this);

            panel.Children.Add(elipse);
            // Taking one step here sets oldPossition, so the first collision check already has a
            // segment to test.
            updatePositions();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            remove();
        }

        Ellipse createEllipse()
        {
            Ellipse elipse = new Ellipse();
            elipse.Fill = new SolidColorBrush(Colors.Black);
            elipse.Width = 10;
            elipse.Height = 10;
            return elipse;
        }

        public void Update(Stopwatch timer)
        {
            checkCollisions();
            updatePositions();
            updateTransform(elipse);
        }

        void updatePositions()
        {
            oldPossition = position;
            position = new Point(position.X + move.X, position.Y + move.Y);
        }
        void checkCollisions()
        {
            LineGeometry lineGeometry;
            // The tested segment is the step just taken, from oldPossition to position.
            if (map.Collision(position, oldPossition, out lineGeometry) != null)
            {
                remove();
            }
        }
        void remove()
        {
            timer.Stop();
            panel.Children.Remove(elipse);
            GameEngine.gameObjects.Remove(this);
        }

    }
}
