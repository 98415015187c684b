/*
 * Runs a chat window over an IRC connection, opened on Loaded with a nickname from "test" plus
 * 0–99 (e.g. "test42") for channel "#test". Connection events append text to the history box and
 * add or remove names in the user list, each queued through the control's Dispatcher. Return in
 * the send box sends its text. The connection is disconnected when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ixroto;

namespace WpfApplication33
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Window1_Loaded);
            Closing += new System.ComponentModel.CancelEventHandler(Window1_Closing);
            
        }

        private void Window1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ircConnection.disconnect();
        }

        /// <summary>
        /// Null until Window1_Loaded assigns it.
        /// </summary>
        public IrcConnection ircConnection;


        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            ircConnection = new IrcConnection(Properties.Settings.Default.IrcIpAddress,6667,"test"+new Random().Next(100),"#test");
            ircConnection.onReceive += new Action<string>(ircConnection_onMessageReceived);
            ircConnection.onMessage += new Action<User,string>(ircConnection_onMessage);
            ircConnection.onUserJoin += new Action<User>(ircConnection_onUserJoin);
            ircConnection.onUserLeave += new Action<User>(ircConnection_onUserLeave);
        }

        void ircConnection_onMessage(User user, string text)
        {
            WriteMessage(user.ip+":"+user.user+":"+user.name+":"+text+"\n");
        }

         void ircConnection_onUserLeave(User user)
         {
             
             // Queued removal of the list entry equal to the user's name string.
             listBoxUsers.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action<object>(listBoxUsers.Items.Remove), user.name);
         }

         void ircConnection_onUserJoin(User user)
         {
             // Items.Add returns the new index, so it needs a delegate with a return value;
             // itemDelegate<int, string> fits that signature where Action would not.
             listBoxUsers.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new itemDelegate<int, string>(listBoxUsers.Items.Add), user.name);
         }
     
        void ircConnection_onMessageReceived(string message)
        {
            // Appends a line break so each received line stays on its own line in the history.
            message += "\n";
            WriteMessage(message);
        }

        private void WriteMessage(string message)
        {
            // Both calls are queued at the same priority and run in order, so the text is appended
            // before the scroll and the view ends on this message.
            textBoxHistory.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action<string>(textBoxHistory.AppendText), message);
            textBoxHistory.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(textBoxHistory.ScrollToEnd));
           
        }

        private void textBoxSend_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Sends the whole box text unchanged, then clears the box for the next line.
                ircConnection.Send(textBoxSend.Text);
                textBoxSend.Text = "";
            }
        }
    }
    /// <summary>
    /// Generic delegate with a result, used so methods that return a value can be queued with
    /// BeginInvoke.
    /// </summary>
    internal delegate T1 itemDelegate<T1, T2>(T2 item);
}
