/*
 * Runs OCRProcessMain as the main form, with ApplicationExit wired to its OnApplicationExit before
 * the message loop starts.
 */
using System;
using System.Windows.Forms;

namespace OCRProcessingApp
{
    static class Program
    {
        /// <summary>
        /// Serves the pipe COTOCRProcessApp; takes no arguments.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must come before any form is created.
            Application.SetCompatibleTextRenderingDefault(false);
            OCRProcessMain form = new OCRProcessMain();
            Application.ApplicationExit += new EventHandler(form.OnApplicationExit);
            Application.Run(form);
        }
    }
}
