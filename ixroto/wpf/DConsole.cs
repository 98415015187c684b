/*
 * Console writers that toggle the foreground colour between green and blue before every write, so
 * consecutive outputs alternate colour.
 */
using System;

namespace ixroto.wpf {
	public static class DConsole {
		public static void WriteLine( string _format, params object[] _objects ) {
			SwitchColor();
			Console.WriteLine( _format, _objects );
		}

		private static void SwitchColor() {
			// Any colour other than green, including the initial default, switches to green.
			Console.ForegroundColor = ( Console.ForegroundColor == ConsoleColor.Green ) ? ConsoleColor.Blue : ConsoleColor.Green;
		}
		public static void WriteLine( object _object ) {
			SwitchColor();
			Console.WriteLine( _object );
		}

		public static void Write( string _format, params object[] _objects ) {
			SwitchColor();
			Console.Write( _format, _objects );
		}

		public static void Write( object _object ) {
			SwitchColor();
			Console.Write( _object );
		}
	}
}
