/*
 * Starts the application on a single-threaded apartment with visual styles and runs Form1 until
 * that window closes.
 */
using System;
using System.Windows.Forms;

namespace ClassViewer
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
