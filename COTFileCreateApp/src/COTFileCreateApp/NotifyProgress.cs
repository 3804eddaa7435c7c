using System;
using System.Runtime.InteropServices;
using COTFileReadApp;

namespace COTFileCreateApp
{
    /// <summary>
    /// Tells the window that started the program how many pages of the file are done.
    /// </summary>
    public class NotifyProgress
    {
        [DllImport("user32.dll")]
        private static extern bool PostMessageW(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private IntPtr _WindowHandle = IntPtr.Zero;

        /// <summary>
        /// Takes the window handle from the first command-line argument, the one before the pipe
        /// name.
        /// </summary>
        public void Init()
        {
            var args = Environment.GetCommandLineArgs();
            if (args.Length >= 2 && long.TryParse(args[1], out long handle))
            {
                _WindowHandle = new IntPtr(handle);
            }
        }

        /// <summary>
        /// Posts APP_FILE_OPEN_ONE_PAGE with the number of finished pages in wParam.
        /// </summary>
        public void NotifyMessage(int pages)
        {
            PostMessageW(_WindowHandle, (uint)COT_FILE_MESSAGE.APP_FILE_OPEN_ONE_PAGE, new IntPtr(pages), IntPtr.Zero);
        }
    }
}
