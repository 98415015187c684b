/*
 * A chat overlay that reads typed commands and shows a scrolling history. Show turns off keyboard
 * handling through UserKeyboard, then reveals and focuses the message box; Return sends the text
 * to onCommand subscribers and clears the box. Hide turns UserKeyboard back on, and the visible
 * flag tracks which of the two ran last so Toggle can pick the other.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace ixroto {
	public partial class ChatPannel : UserControl {
		public event Action <String> onCommand;
		public bool visible = false;
		
	    public ChatPannel() {
			InitializeComponent ();			
			Loaded += new RoutedEventHandler (ChatPannel_Loaded);		
	    }

		private void ChatPannel_Loaded(object sender, RoutedEventArgs e) {
			TextBoxMessage.KeyDown += new KeyEventHandler (TextBoxMessage_KeyDown);			
		}
		
	    public virtual void Toggle () {
			if (visible) Hide(); else Show();
		}

	    void TextBoxMessage_KeyDown(object sender, KeyEventArgs e) {
	        if (e.Key == Key.Return) {
	            TextBoxMessage.Visibility = Visibility.Hidden;
	            // Subscribers get the text before Clear runs, so putting Clear first would send
	            // them an empty string.
	            if (onCommand != null) onCommand(TextBoxMessage.Text);
	            TextBoxMessage.Clear();
	        }
	    }

	    public void AppendText(String txt) {
	        TextBoxHistory.AppendText(txt + "\n");
	        TextBoxHistory.ScrollToEnd();
	        // Adding a history line also hides the message box.
	        TextBoxMessage.Visibility = Visibility.Hidden;
	    }
	
	    public void Hide() {
			UserKeyboard.EnableAll();
	        visible = false; 
	    }
		
		public void Show() {
			UserKeyboard.DisabledAll();
			visible = true;
			TextBoxMessage.Visibility = Visibility.Visible;
			TextBoxMessage.Focus();
		}
		
	}
}
