/*
 * Wraps WinForms open and save dialogs and routes trace output into a ConsoleModel. OpenFile and
 * SaveFile first ask Open or Save for a path, then read or write the whole file. They return null
 * or false both when the user cancels and after showing a message box for an IO or access error.
 * The trace listener queues each line on the console's dispatcher at idle priority, so callers on
 * any thread do not wait for the text to be appended.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ixroto {
	public class ConsoleModelTraceListener : System.Diagnostics.TextWriterTraceListener {
		ConsoleModel console;

		public ConsoleModelTraceListener(ConsoleModel console) {
			this.console = console;
		}

		override public void WriteLine(string message) {
			// BeginInvoke is asynchronous, so WriteLine returns before appendText runs on the
			// console's thread.
			console.Dispatcher.BeginInvoke(
				System.Windows.Threading.DispatcherPriority.ApplicationIdle,
				new Action<string>(console.appendText),
				message);
		}
	}

	public static class Dialogs {
		public static String Open(String filter) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = filter;
			dlg.Title = "Open";
			dlg.RestoreDirectory = true;
			// RestoreDirectory puts the process's current directory back after the dialog closes,
			// so browsing does not change later relative paths.
			dlg.InitialDirectory = "./";
			DialogResult ret = dlg.ShowDialog();
			if (ret == DialogResult.OK) {
				return dlg.FileName;
			} else {
				return null;
			}
		}

		/// <summary>
		/// A null path means the user cancelled, while a null stream with a non-null path means the
		/// read failed.
		/// </summary>
		public static Stream OpenFile(String filter, out String path) {
			path = Open(filter);
			if (path != null) {
				try {
					// Reading all bytes closes the file at once, and the caller owns the returned
					// in-memory stream.
					MemoryStream ms = new MemoryStream(File.ReadAllBytes(path));
					return ms;
				} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
					string err = string.Format("Cannot load file '{0}'.\n{1}", path, ex.Message);
					System.Windows.Forms.MessageBox.Show(err, "Cannot load file",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Hand);
					return null;
				}
			} else {
				return null;
			}
		}

		public static String Save(String filter) {
			SaveFileDialog Dialog = new SaveFileDialog();
			Dialog.Filter = filter;
			Dialog.Title = "Save";
			Dialog.RestoreDirectory = true;
			Dialog.InitialDirectory = "./";
			DialogResult ret = Dialog.ShowDialog();
			if (ret == DialogResult.OK) {
				return Dialog.FileName;
			} else {
				return null;
			}
		}

		public static Boolean SaveFile(string filter, byte[] buffer) {
			string path = Save(filter);
			if (!string.IsNullOrEmpty(path)) {
				try {
					File.WriteAllBytes(path, buffer);
					return true;
				} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
					string err = string.Format("Cannot save file '{0}'.\n{1}", path, ex.Message);
					System.Windows.Forms.MessageBox.Show(err, "Cannot save file",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Hand);
					return false;
				}
			} else {
				return false;
			}
		}
	}
}
