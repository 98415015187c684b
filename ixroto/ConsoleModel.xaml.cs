/*
 * A console panel that drops down over the control and sends typed lines to onConsoleCommand
 * subscribers. Show turns off UserKeyboard handling and animates dockPanel's height open, while
 * Hide turns UserKeyboard back on and animates it closed. The input box stays on screen after
 * Return, unlike the chat panel, and is enabled only while the panel is open. The visible flag
 * lets Toggle choose between Show and Hide.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows;

namespace ixroto {
	public partial class ConsoleModel : UserControl {
		public event Action <String> onConsoleCommand;
		public bool visible = false;
		
		public ConsoleModel () {
			InitializeComponent ();
			Loaded += new RoutedEventHandler (ConsoleModel_Loaded);
		}

		private void ConsoleModel_Loaded(object sender, RoutedEventArgs e) {
			textBoxSend.KeyDown += new KeyEventHandler (textBoxSend_KeyDown);			
		}
		void textBoxSend_KeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return) {
				// Handlers get the text before it is cleared.
				if (onConsoleCommand != null) onConsoleCommand(textBoxSend.Text);				
				textBoxSend.Clear ();
			}
		}
		
		public void appendText(String txt) {
			textBoxHistory.AppendText(txt+"\n");
			textBoxHistory.ScrollToEnd();
		}
	
		public void Show () {
			UserKeyboard.DisabledAll();
			visible = true;
			// The height grows from zero to 80% of the control's current height over 0.3 s. For
			// example, an ActualHeight of 500 opens the panel to 400.
			DoubleAnimation anim = new DoubleAnimation (0, this.ActualHeight * 0.8, new Duration (TimeSpan.FromSeconds (0.3)));			
			dockPanel.BeginAnimation(DockPanel.HeightProperty, anim);
			
			textBoxSend.IsEnabled = true;
			textBoxSend.Focus();
		}
		public void Hide () {
			UserKeyboard.EnableAll();
			visible = false;
			DoubleAnimation anim = new DoubleAnimation (this.ActualHeight * 0.8, 0, new Duration (TimeSpan.FromSeconds (0.3)));			
			dockPanel.BeginAnimation(DockPanel.HeightProperty, anim);
			// Disabling the box while the panel is closed stops it from taking key input.
			textBoxSend.IsEnabled = false;
		}
		
		public virtual void Toggle () {
			if (visible) Hide(); else Show();
		}		
	}
}
