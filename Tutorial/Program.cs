/*
 * Starts the program with visual styles and GDI-based text rendering as the default, then runs a
 * Player window as the main form.
 */
using System;
using System.Windows.Forms;

namespace Tutorial
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new Player());
        }
    }
}
