using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace COTFileCreateApp
{
    /// <summary>
    /// Trace log of the program: appends a timestamped line for each message to a file in the
    /// temp folder named after the program, for example COTFileCreateApp_Trace.log.
    /// </summary>
    public class CeiInfoLog
    {
        private readonly object _Lock = new object();
        private string _LogPath;
        private string _ThreadName = "";

        /// <summary>
        /// Opens the trace log for the module; lines written before this call are dropped.
        /// </summary>
        public void CreateInfoHandle(IntPtr hModule)
        {
            lock (_Lock)
            {
                _LogPath = Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly().GetName().Name + "_Trace.log");
            }
        }

        /// <summary>
        /// Names the writer in every line that follows.
        /// </summary>
        public void SetThreadName(string ThreadName)
        {
            _ThreadName = ThreadName;
        }

        /// <summary>
        /// Other instances of the program may append to the same file at the same time.
        /// </summary>
        public void WriteLog(string lpszMessage, CEIINFO_LOGTYPE dwFlags)
        {
            lock (_Lock)
            {
                if (_LogPath == null)
                {
                    return;
                }
                string line = $"{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff} [{_ThreadName}] {dwFlags} {lpszMessage}{Environment.NewLine}";
                using (var stream = new FileStream(_LogPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(line);
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        /// <summary>
        /// Closes the trace log; lines written after this call are dropped.
        /// </summary>
        public void ReleaseInfoHandle()
        {
            lock (_Lock)
            {
                _LogPath = null;
            }
        }
    }
}
