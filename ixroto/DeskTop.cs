/*
 * Reads the user's wallpaper path from the registry and the desktop folder path.
 */
using System;
using Microsoft.Win32;

namespace ixroto {
	public class DeskTop {
		public static string GetCurrentWallpaper() {
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey( @"Control Panel\Desktop", false );
			// A missing WallPaper value makes GetValue return null, so ToString throws before
			// Close runs.
			string wallPaper = registryKey.GetValue( "WallPaper" ).ToString();
			registryKey.Close();
			return wallPaper;
		}

		public static string GetDesktopPath() {
			string desktop_path = Environment.GetFolderPath(
				Environment.SpecialFolder.DesktopDirectory
			);
			return desktop_path;
		}
	}
}
