/*
 * The main window builds a NetworkGame in its Loaded handler, drives it with a 10 ms
 * DispatcherTimer and forwards key and mouse events to it. Loading adds the console, reads
 * ./map.xml, connects to the IRC address and port from user settings, and routes Debug output into
 * the console. Closing the window disconnects the game, whether the close comes from the user, the
 * exit command or a lost connection.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using ixroto;
using LevelEditor;

namespace SpaceGame
{
    public partial class Window1 : Window
    {
        public ConsoleModel consoleModel;
        NetworkGame game;

        public Window1()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Window1_Loaded);
        }

        void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            LoadMultiplayerGame();
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(10);
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Start();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            game.Window1_KeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            game.Window1_KeyUp(e);
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // A new, unstarted Stopwatch is passed on each tick, so its elapsed time reads zero;
            // the shown Update methods move by fixed amounts per tick instead.
            game.Update(new Stopwatch());
        }
        void LoadMultiplayerGame()
        {
            consoleModel = new ConsoleModel();
            consoleModel.onConsoleCommand += new Action<string>(consoleModel_onConsoleCommand);
            LayoutRoot.Children.Add(consoleModel);

            MapLoader mapLoader = new MapLoader();
            MapContainer mapContainer = mapLoader.OpenFile("./map.xml");
            // A null result from OpenFile stops loading with UEXP before the game is built.
            if (mapContainer == null) throw new UEXP();
            // PreviewKeyDown is raised before KeyDown, so Escape and F1 are handled here while the
            // keys still reach the game through OnKeyDown.
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(Window1_KeyDown);
            game = new NetworkGame(this, chatPanel, mapContainer);
            game.connect(Properties.Settings.Default.IrcIpAddress, Properties.Settings.Default.IrcPort);
            System.Diagnostics.Debug.Listeners.Add(new ConsoleModelTraceListener(consoleModel));
        }

        protected override void OnClosed(EventArgs e)
        {
            game.disconnect();
            base.OnClosed(e);
        }

        void consoleModel_onConsoleCommand(string command)
        {
            // The comparison ignores case, so "EXIT" and "Exit" also close the window.
            if (command.ToLower() == "exit")
            {
                this.Close();
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            game.window_MouseDown(e);
        }

        private void Window1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                consoleModel.Toggle();
            }
            if (e.Key == Key.F1)
            {
                chatPanel.Show();
            }
        }
    }
}
