using System;
using System.Windows.Forms;

namespace VizBin
{
	/// <summary>
	/// <c>Program</c>
	/// Main entry point class.
	/// 
	/// This class houses the entry point for the application.
	/// </summary>
	sealed class Program
	{
		/// <summary>
		/// <c>Main</c> is the <c>Program</c> entry point
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Must run before any window is created; SetCompatibleTextRenderingDefault throws once
			// one exists.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

            // In case of errors catch all of them and try to dispay
            // a friendly(-ish) message to the user
            try
            {
                // Any exception escaping the message loop lands in the catch. The application
                // exits after the dialog closes.
                Application.Run(new MainForm());
            }
            catch (Exception XoException)
            {
                MessageBox.Show("MESSAGE:\n" + XoException.Message + "\nDATA:\n" + XoException.Data + "\nSTACK TRACE:\n" + XoException.StackTrace, "BinViz Error", MessageBoxButtons.OK);
                Application.Exit();
            }
		}
	}
}
