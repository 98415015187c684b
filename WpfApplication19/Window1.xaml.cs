/*
 * Sizes the window to the primary screen and shows the current desktop wallpaper as a downscaled
 * image. Global keyboard events make holding left Ctrl enable the inkCanvas element with a faint
 * background, and releasing it disables the element again.
 */
using System;
using System.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Ink;

namespace WpfApplication19
{
    public partial class Window1 : System.Windows.Window
    {
        /// <summary>
        /// Read once as the window is built, so later changes to the primary screen are not picked
        /// up.
        /// </summary>
        public System.Drawing.Rectangle Bounds =
System.Windows.Forms.Screen.PrimaryScreen.Bounds;
        public Window1()
        {
            Width = Bounds.Width;
            Height = Bounds.Height;
            ixroto.GlobalKeyBoard.onKeyDown += new System.Windows.Forms.KeyEventHandler(GlobalKeyBoard_onKeyDown);
            ixroto.GlobalKeyBoard.onKeyUp += new System.Windows.Forms.KeyEventHandler(GlobalKeyBoard_onKeyUp);
            InitializeComponent();

            // Must follow InitializeComponent, because Wallpaper writes to inkCanvas.
            Wallpaper();
        }

        private void GlobalKeyBoard_onKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            
            // Only left Ctrl is matched here and in the key-down handler; other keys leave the
            // element unchanged.
            if (e.KeyValue == (int)System.Windows.Forms.Keys.LControlKey)
            
            {
                inkCanvas.Background = new SolidColorBrush(Colors.Transparent);

                inkCanvas.IsEnabled = false;
            }
        }
        private void GlobalKeyBoard_onKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyValue == (int)System.Windows.Forms.Keys.LControlKey)
            {
                Color color = Colors.Transparent;
                // Raises alpha from 0 to 1, giving #01FFFFFF, a background that is barely visible.
                color.A += 1;
                inkCanvas.Background = new SolidColorBrush(color);
          
                inkCanvas.IsEnabled = true;
            }
        }
        private void Wallpaper()
        {
            var path = ixroto.DeskTop.GetCurrentWallpaper();
            // With no wallpaper path, Source is not set here.
            if (null == path)
                return;
            var file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            var image = new System.Windows.Media.Imaging.BitmapImage();
            image.BeginInit();
            // The same factor scales both sides, so a 1920 by 1080 screen decodes at 1440 by 810.
            image.DecodePixelWidth = (int)(Bounds.Width*0.750093778);
            image.DecodePixelHeight = (int)(Bounds.Height * 0.750093778);
            image.StreamSource = file;
            image.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.None;
            // Loaded whole at EndInit, so the file can be closed then.
            image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            image.EndInit();
            file.Dispose();
            // Freezing makes the finished bitmap read-only and usable from other threads.
            image.Freeze();
            inkCanvas.Source = image;
        }
    }
}
