// Stand-in for the OCR engine (FREngine), which is not rebuilt here: it implements the FREngine
// interfaces that the programs call. Recognition hands on to the tesseract command; export writes
// the file with PDFsharp and DocumentFormat.OpenXml.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using FREngine;

namespace FREngineStub
{
    /// <summary>
    /// The engine object that EngineLoader.Load creates.
    /// </summary>
    public class Engine : IEngine
    {
        private StreamWriter log;
        private bool logMethodCalls;

        public long ParentWindow { get; set; }

        public string ApplicationTitle { get; set; }

        public DocumentProcessingParams CreateDocumentProcessingParams()
        {
            Log();
            return new ProcessingParams();
        }

        public PrepareImageMode CreatePrepareImageMode()
        {
            throw new NotImplementedException();
        }

        public PDFExportParams CreatePDFExportParams()
        {
            Log();
            return new PdfParams();
        }

        public RTFExportParams CreateRTFExportParams()
        {
            Log();
            return new RtfParams();
        }

        public XLExportParams CreateXLExportParams()
        {
            Log();
            return new XlParams();
        }

        public PPTExportParams CreatePPTExportParams()
        {
            Log();
            return new PptParams();
        }

        public IIntsCollection CreateIntsCollection()
        {
            throw new NotImplementedException();
        }

        public FRDocument CreateFRDocument()
        {
            Log();
            return new Document(this);
        }

        public IRegion CreateRegion()
        {
            Log();
            return new Region();
        }

        public void StartLogging(string LogFileName, bool WriteMethodCalls = true)
        {
            StopLogging();
            log = new StreamWriter(LogFileName, false) { AutoFlush = true };
            logMethodCalls = WriteMethodCalls;
            Write("StartLogging " + LogFileName);
        }

        public void StopLogging()
        {
            if (log != null)
            {
                Write("StopLogging");
                log.Dispose();
                log = null;
            }
        }

        public void LoadPredefinedProfile(string ProfileName)
        {
            // Recognition does not depend on the profile; the log names it.
            Log(nameof(LoadPredefinedProfile) + " " + ProfileName);
        }

        /// <summary>
        /// Writes a line for the call being served when logging is on with method calls.
        /// </summary>
        internal void Log([CallerMemberName] string call = "")
        {
            if (logMethodCalls)
            {
                Write(call);
            }
        }

        private void Write(string line)
        {
            log?.WriteLine($"{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff} {line}");
        }
    }
}
