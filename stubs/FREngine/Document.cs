// Part of the stand-in for the OCR engine (see Engine.cs): the document and its page list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FREngine;

namespace FREngineStub
{
    /// <summary>
    /// Keeps a copy of each page image, and what tesseract makes of it, in a folder of its own
    /// under the temp folder until Close.
    /// </summary>
    class Document : FRDocument, IFRPages
    {
        private readonly Engine engine;
        private readonly List<Page> pages = new List<Page>();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "FREngineStub", Guid.NewGuid().ToString("N"));

        internal Document(Engine engine)
        {
            this.engine = engine;
            Directory.CreateDirectory(folder);
        }

        public event DIFRDocumentEvents_OnProgressEventHandler OnProgress;

        public IFRPages Pages => this;

        /// <summary>
        /// This stub ignores FileType and PreprocessingParams and makes one page per file, since
        /// only the first frame of a multipage image is saved as PNG, unlike the engine, which adds
        /// every page.
        /// </summary>
        public void AddImageFile(string ImageFileName, object FileType, object PreprocessingParams)
        {
            engine.Log();
            using (Image image = Image.FromFile(ImageFileName))
            {
                pages.Add(new Page(engine, image, Path.Combine(folder, "page" + pages.Count)));
            }
        }

        public IFRPage Item(int Index)
        {
            return pages[Index];
        }

        public void Process(DocumentProcessingParams ProcessingParams)
        {
            engine.Log();
            var recognizerParams = (RecognizerParams)ProcessingParams.PageProcessingParams.RecognizerParams;
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].RecognizePage(recognizerParams.Languages);
                // Rounded up, so that pages * percentage / 100 gives the pages done so far.
                int percentage = ((i + 1) * 100 + pages.Count - 1) / pages.Count;
                bool cancel = false;
                OnProgress?.Invoke(this, percentage, ref cancel);
                if (cancel)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// For DOCX and PPTX this stub ignores ExportParams, unlike the engine, which applies them.
        /// </summary>
        public void Export(string FileName, FileExportFormatEnum ExportFormat, object ExportParams)
        {
            engine.Log();
            switch (ExportFormat)
            {
                case FileExportFormatEnum.FEF_TextUnicodeDefaults:
                    Writer.Text(FileName, pages);
                    break;
                case FileExportFormatEnum.FEF_PDF:
                    Writer.Pdf(FileName, pages, (PDFExportParams)ExportParams ?? new PdfParams());
                    break;
                case FileExportFormatEnum.FEF_DOCX:
                    Writer.Docx(FileName, pages);
                    break;
                case FileExportFormatEnum.FEF_XLSX:
                    Writer.Xlsx(FileName, pages, (XLExportParams)ExportParams ?? new XlParams());
                    break;
                case FileExportFormatEnum.FEF_PPTX:
                    Writer.Pptx(FileName, pages);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ExportFormat));
            }
        }

        public void Close()
        {
            engine.Log();
            Directory.Delete(folder, true);
        }
    }
}
