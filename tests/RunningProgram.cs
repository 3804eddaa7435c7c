using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace COTApps.Tests
{
    /// <summary>
    /// One of the two programs, started with Mono as the README starts it; its requests go
    /// through PipeClient, and its standard output is kept.
    /// </summary>
    sealed class RunningProgram : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        private readonly string pipeName;

        private RunningProgram(string project, string exe, string arguments, string pipeName)
        {
            this.pipeName = pipeName;
            // The tests run from tests/bin/<configuration>/net48, the programs from
            // <project>/src/bin/<configuration>/net48.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            // From tests/bin/Debug/net48, four parents up is the repository root, giving
            // OCRProcessingApp/src/bin/Debug/net48/OCRProcessingApp.exe; the configuration and
            // framework folder names are reused from the test build.
            string path = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, project, "src", "bin", bin.Parent.Name, bin.Name, exe);
            process = Process.Start(new ProcessStartInfo("mono", $"\"{path}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Output events arrive on another thread, so appends and the Output getter share this
            // lock.
            process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginOutputReadLine();
        }

        public static RunningProgram StartOcr()
        {
            // The pipe name is not passed, so it must match the one OCRProcessingApp listens on
            // itself.
            return new RunningProgram("OCRProcessingApp", "OCRProcessingApp.exe", "", "COTOCRProcessApp");
        }

        public static RunningProgram StartFileCreate(string window)
        {
            // A fresh pipe name per start keeps concurrent or leftover instances from answering
            // each other's requests.
            string pipeName = "COTFileCreateTest" + Guid.NewGuid().ToString("N");
            return new RunningProgram("COTFileCreateApp", "COTFileCreateApp.exe", window + " " + pipeName, pipeName);
        }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>
        /// Returns the reply, or null when the program closes the connection without one.
        /// </summary>
        public JObject Send(string request)
        {
            string reply = PipeClient.Program.Send(pipeName, request, 60000);
            return reply == null ? null : JObject.Parse(reply);
        }

        public JObject Send(JObject request)
        {
            return Send(request.ToString());
        }

        public bool WaitForExit()
        {
            return process.WaitForExit(20000);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                // A failed close request is ignored; the wait and Kill below still end the
                // process.
                try
                {
                    Send("{\"cmd\":\"app_close\"}");
                }
                catch (Exception)
                {
                }
                if (!WaitForExit())
                {
                    process.Kill();
                }
            }
            process.Dispose();
        }
    }
}
