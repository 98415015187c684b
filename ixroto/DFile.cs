/*
 * Returns the running executable's folder with a trailing backslash appended.
 */
using System;
using System.Diagnostics;

namespace ixroto {
	public class DFile {
		public static String GetRootFolder() {
			return System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\";
		}
	}
}
