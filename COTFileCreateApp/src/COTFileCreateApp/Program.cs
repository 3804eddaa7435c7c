using System;
using System.Windows.Forms;

namespace COTFileCreateApp
{
    static class Program
    {
        /// <summary>
        /// Arguments: the handle of the window that receives the page-progress messages, then the
        /// pipe name to serve.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            COTFileCreateMain form = new COTFileCreateMain();
            Application.ApplicationExit += new EventHandler(form.OnApplicationExit);
            Application.Run(form);
        }
    }
}
