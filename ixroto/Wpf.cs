using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ixroto {
	/// <summary>
	/// Metodos para facilitar la integracion con el WPF.
	/// </summary>
	public static class Wpf {
		/// <summary>
		/// Convierte un StylusPointCollection a un PointCollection.
		/// </summary>
		/// <param name="stylusPoints">Puntos del StylusPointCollection.</param>
		/// <returns>Lista de puntos del PointCollection.</returns>
		public static PointCollection ConvertStylusPoints(StylusPointCollection stylusPoints) {
			PointCollection pointCollection = new PointCollection();

			foreach (StylusPoint stylusPoint in stylusPoints) {
				pointCollection.Add(new Point(stylusPoint.X, stylusPoint.Y));
			}

			return pointCollection;
		}

		/// <summary>
		/// Carga una imagen relativa al path del programa.
		/// </summary>
		/// <param name="path">Path relativo.</param>
		/// <returns>BitmapImage.</returns>
		public static BitmapImage LoadImage(String path) {
			// A relative URI is resolved against the application's base, not the working
			// directory.
			Uri uri = new Uri(path, UriKind.Relative);
			BitmapImage ret = new BitmapImage(uri);
			// A zero width is treated as a failed load and reported as an exception.
			if (ret.Width == 0) throw new UEXP();
			return ret;
		}
	}
}
