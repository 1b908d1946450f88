/*
 * Entry point that starts the setup form as the application's main window.
 */
using Altetro;
using System;
using System.Windows.Forms;

namespace OkruzenjeSetup
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the setup form's message loop directly, not via Run.
            Application.Run(new Altetro.OkruzenjeSetup());
        }
    }
}
