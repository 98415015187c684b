/*
 * Asks for one or more PNG files on load and lines them up left to right on the canvas. After
 * layout it renders that row into test.png beside them and closes the window. A cancelled dialog
 * leaves the window empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Microsoft.Win32;
using System.IO;

namespace WpfApplication3
{
    public partial class Window1 : Window
    {
        StackPanel _StackPanel;
        String _FolderPath;
        Boolean _Saved;

        public Window1()
        {
            InitializeComponent();
            Loaded += window_loaded;
        }

        void window_loaded( object sender, RoutedEventArgs e )
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Image files (*.png)|*.png";
            ofd.Title = "Open";
            ofd.RestoreDirectory = true;
            ofd.InitialDirectory = Environment.GetFolderPath( Environment.SpecialFolder.Desktop );
            ofd.Multiselect = true;
            var ok = ofd.ShowDialog();
            if ( ok.Value )
            {
                _StackPanel = new StackPanel();
                _StackPanel.Orientation = Orientation.Horizontal;
                // The dialog selects files from one folder, so the first file's directory holds
                // them all.
                _FolderPath = Path.GetDirectoryName( ofd.FileName );
                foreach ( var f in ofd.FileNames )
                {
                    var uri = new Uri( f, UriKind.Absolute );
                    var src = new BitmapImage( uri );
                    var img = new Image();
                    img.Source = src;
                    _StackPanel.Children.Add( img );
                }
                _Canvas.Children.Add( _StackPanel );
                // Loaded is raised after layout, so ActualWidth and ActualHeight are measured by
                // the time the handler runs.
                _StackPanel.Loaded += _StackPanel_Loaded;
            }
        }

        void _StackPanel_Loaded( object sender, RoutedEventArgs e )
        {
            // A second Loaded raises an exception instead of writing the file again.
            if ( _Saved )
            {
                throw new Exception();
            }
            _Saved = true;
            // Casting truncates the size, so 300.7 by 120.2 becomes 300 by 120 pixels. At 96 DPI,
            // one pixel matches one device-independent unit.
            var rtb = new RenderTargetBitmap( (Int32)_StackPanel.ActualWidth, (Int32)_StackPanel.ActualHeight, 96, 96, PixelFormats.Pbgra32 );
            rtb.Render( _StackPanel );
            var enc = new PngBitmapEncoder();
            enc.Frames.Add( BitmapFrame.Create( rtb ) );
            using ( var fs = File.Create( Path.Combine( _FolderPath, "test.png" ) ) )
            {
                enc.Save( fs );
            }
            Close();
        }
    }
}
