using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using WpfApplication18;

namespace SpaceGame
{
    /// <summary>
    /// Core Game Logic
    /// </summary>
    public class GameEngine : IDisposable
    {
        /// <summary>
        /// This list is static, so every engine instance shares it, and objects stay in it after an
        /// engine is disposed.
        /// </summary>
        public static List<GameObject> gameObjects = new List<GameObject>();
        protected Map map; 

        private Camera camera;
        protected LocalPlayer localPlayer;
        public Window1 window;
        System.Xml.Serialization.XmlSerializer xmlserializer = new System.Xml.Serialization.XmlSerializer(typeof(LevelEditor.MapContainer));
        public string levelPath = "default.xml";

        System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
        public GameEngine(Window1 window, LevelEditor.MapContainer mapContainer)
        {
            this.window = window;
            // The map must exist before the player is added, because the player is built with it.
            loadLevel(mapContainer);
            LocalPlayerAdd();
        }
        ~GameEngine(){}
        private void LocalPlayerAdd()
        {
            // The camera is made first so the player can hold it, and it is added after the
            // player, so each tick moves the camera after the player.
            camera = new Camera(window.gameCanvas, window);
            
            localPlayer = new LocalPlayer(window.gameCanvas, new Point(100, 100), map);
            localPlayer.camera = camera;
            gameObjects.Add(localPlayer);
            gameObjects.Add(camera);
        }
        /// <summary>
        /// Update loop
        /// Updates all game objects in gameObject list with their own individual updates.
        /// </summary>
        public virtual void Update(System.Diagnostics.Stopwatch timer)
        {
            // Changing the list while it is walked throws InvalidOperationException, and the catch
            // ends that tick early.
            try
            {
                foreach (GameObject g in gameObjects)
                {
                    g.Update(timer);
                }
            }
            catch (InvalidOperationException) { }
        }
        /// <summary>
        /// Allows to give the window user input for when they are doing various keystrokes.
        /// </summary>
        /// <param name="e">Checks for key up</param>
        public virtual void Window1_KeyUp(System.Windows.Input.KeyEventArgs e)
        {
            ixroto.UserKeyboard.KeyUp((int)e.Key);
        }
        /// <summary>
        /// Allows to give the window user input for when they are doing various keystrokes.
        /// </summary>
        /// <param name="e">Checks for key down</param>
        public virtual void Window1_KeyDown(System.Windows.Input.KeyEventArgs e)
        {
            ixroto.UserKeyboard.KeyDown((int)e.Key);
        }
        /// <summary>
        /// Loads the level
        /// </summary>
        /// <param name="mapContainer">Tells map where to load level</param>
        public virtual void loadLevel(LevelEditor.MapContainer mapContainer)
        {
            map = new Map(window.gameCanvas, mapContainer);
        }
        /// <summary>
        /// Checks for mouse down events.
        /// </summary>
        /// <param name="e">Allows for dragging or similar</param>
        public virtual void window_MouseDown(MouseButtonEventArgs e)
        {
            Vector lookAt = getLookAt(e.GetPosition(window));
            onShoot(lookAt);
        }
        /// <summary>
        /// Shoots the gun of the player.
        /// </summary>
        /// <param name="lookAt">Checks the angle of the gun</param>
        protected virtual void onShoot(Vector lookAt)
        {
            localPlayer.Shoot(lookAt);
        }
        /// <summary>
        /// Checks the direction the gun should turn to.
        /// </summary>
        protected Vector getLookAt(Point point)
        {
            Vector lookAt = new Vector();
            // Direction is measured from the window centre. A click at (500,300) in an 800x600
            // window gives (100,0), which normalizes to (1,0). A click exactly at the centre
            // normalizes a zero vector to NaN.
            lookAt.X = point.X - window.ActualWidth / 2;
            lookAt.Y = point.Y - window.ActualHeight / 2;
            lookAt.Normalize();
            return lookAt;
        }
        /// <summary>
        /// Stops the timer.
        /// </summary>
        public virtual void Dispose()
        {
            timer.Stop();
        }
    }
}
