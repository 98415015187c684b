/*
 * Shows a black window with a square grid of the numbers 0 to n²-1 in shuffled order, and every 10
 * to 19 seconds hides the grid for about 100 milliseconds. A timer drives this blink and applies
 * held A or S keys as continuous resizing, while key presses change the cell count, font size or
 * order. Every change rebuilds the whole grid through GenerateNumbers from the shared size, count
 * and font fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
namespace WpfApplication4
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Time the grid next disappears; starting at now makes the first tick blank it at once.
        /// </summary>
        DateTime _NextFlash = DateTime.Now;
        /// <summary>
        /// Keys currently held, one entry each, so the timer keeps resizing while A or S is down.
        /// </summary>
        List<Key> _PressedKeys = new List<Key>();
        int _numbers = 4;
        int _size = 160;
        double _FontSize = 20;
        public Window1()
        {
            InitializeComponent();
            Loaded += Window1_Loaded;   
        }

        void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            Background = Brushes.Black;
            GenerateNumbers();
            DispatcherTimer _DispatcherTimer = new DispatcherTimer();
            _DispatcherTimer.Interval = TimeSpan.FromMilliseconds(1);
            _DispatcherTimer.Start();
            _DispatcherTimer.Tick += _DispatcherTimer_Tick;
        }  //window1_loaded

        void _DispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (_NextFlash < DateTime.Now)
                _WrapPanel.Visibility = Visibility.Collapsed;

            // After the blank has lasted 100 milliseconds, the next blink is planned and the grid
            // shown again.
            if (_NextFlash + TimeSpan.FromMilliseconds(100) < DateTime.Now)
            {
                // Next(10) yields 0 to 9, so blinks are 10 to 19 whole seconds apart.
                _NextFlash = DateTime.Now + TimeSpan.FromSeconds(10 + new Random().Next(10));
                // Holding Space keeps the grid hidden after a blink.
                if (!Keyboard.IsKeyDown(Key.Space))
                    _WrapPanel.Visibility = Visibility.Visible;
            }

            if (_PressedKeys.Contains(Key.S))
                Resize(5);
            if (_PressedKeys.Contains(Key.A))
                Resize(-5);


        }

        void Resize(int _step)
        {
            // Only positive sizes are accepted; at 5, a step of -5 would give 0 and is ignored.
            if (_step + _size > 0)
            {
                _WrapPanel.Width = _WrapPanel.Height = _size += _step;
                GenerateNumbers();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Q stops at 2 cells per side and 1 stops at font size 2, while W and 2 have no upper
            // limit.
            if (Key.Q == e.Key && _numbers > 2)
            {
                _numbers--;
                GenerateNumbers();
            }
            if (Key.D1 == e.Key && _FontSize > 2)
            {
                _FontSize--;
                GenerateNumbers();
            }
            if (Key.D2 == e.Key)
            {
                _FontSize++;
                GenerateNumbers();
            }
            if (Key.W == e.Key)
            {
                _numbers++;
                GenerateNumbers();
            }
            if (Key.Return == e.Key)
            {
                GenerateNumbers();
            }
            if (Key.Space == e.Key)
            {
                _WrapPanel.Visibility = Visibility.Collapsed;
            }

            if (!_PressedKeys.Contains(e.Key)) _PressedKeys.Add(e.Key);
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            _PressedKeys.Remove(e.Key);

            if (Key.Space == e.Key)
                _WrapPanel.Visibility = Visibility.Visible;

            base.OnKeyUp(e);
        }


        private void GenerateNumbers()
        {
            _WrapPanel.Children.Clear();
            _WrapPanel.Width = _size;
            _WrapPanel.Height = _size;

            Random _random = new Random();
            List<int> AssignedRandoms = new List<int>();

            for (int i=0; i<_numbers * _numbers; i++)
            {
                Grid g = new Grid();
                // Integer division sizes each cell, so 160 with 3 per side gives 53-pixel cells
                // and leaves one pixel unused.
                g.Width = _size / _numbers;
                g.Height = _size / _numbers;
                int assignment;
                // Draws until an unused value appears, so each number from 0 to n²-1 is placed
                // exactly once.
                do
                    assignment = _random.Next(_numbers * _numbers);
                while (AssignedRandoms.Contains(assignment));
                AssignedRandoms.Add(assignment);
                g.Children.Add(new TextBlock()
                {
                    FontSize = _FontSize,
                    Foreground = Brushes.White,
                    Text = assignment.ToString(),
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                });

                _WrapPanel.Children.Add(g);
            }
        } //generate numbers
    }
}
