/*
 * Starts the Windows Forms application with visual styles and runs the main form on this STA
 * thread; any exception escaping the message loop is shown in a dialog with its message and stack
 * trace before the application exits.
 */
using System;
using System.Windows.Forms;

namespace binviz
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
            try
            {
                Application.Run(new MainForm());
            }
            catch (Exception xo_ex)
            {
                String s_message = "MESSAGE:\n" + xo_ex.Message + "\nDATA:\n" + xo_ex.Data + "\nSTACK TRACE:\n" + xo_ex.StackTrace;
                MessageBox.Show(s_message, "BinViz Error", MessageBoxButtons.OK);
                Application.Exit();
            }
        }
    }
}
