/*
 * Converts a list of image files into one recognized document. Process adds every path in
 * InputImage to an engine document, recognizes it with the languages, speed mode and font set
 * through the properties, then exports it to SavePath as PDF, DOCX, XLSX or PPTX. One
 * Get...ExportParams method per format turns the "on"/"off" option strings into engine flags
 * through IsOn. Every engine call goes through the static engine inherited from EngineLoader, so
 * Load must run before setupFREngine or Process. During recognition the progress handler converts
 * the document's percentage into a page count and reports each increase to notify_progress,
 * keeping the last count in last_page_num.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using COTFileCreateApp;
using Microsoft.Win32;
using System.Linq;
using System.Collections.Generic;
using FREngine;

namespace COTFileCreateApp
{
    class CreateFile : EngineLoader
    {
        private string add_ocr = "on";

        private string comp_mode = "standard";

        /// <summary>
        /// Used only by PDF export; the CompQuality setter keeps it within 1 to 100.
        /// </summary>
        private int comp_quality = 75;

        private string convert_string_numbers = "on";

        /// <summary>
        /// Image paths added to the document in list order; its Count is also the total that the
        /// progress handler scales the percentage by, so it must be set before Process.
        /// </summary>
        private List<string> input_image;

        private string font = "default";

        private string keep_lines = "off";

        private string language1 = "English";

        private string language2 = "English";

        /// <summary>
        /// Highest page count already reported to notify_progress; Process resets it to 0 so each
        /// run reports from the start.
        /// </summary>
        private int last_page_num;

        private string mode = "default";

        private string onepage_perworksheet = "off";

        private string page_synthesis_mode = "exact_copy";

        private string pdf_a = "off";

        private string remove_formatting = "off";

        private string save_path;

        private string tables_only = "off";

        /// <summary>
        /// Chooses the export format in Process: only "pdf", "docx", "xlsx" and "pptx" are
        /// accepted, and anything else, null included, throws.
        /// </summary>
        private string type;

        private string wraptext_inblock = "off";

        private string write_running_titles = "on";

        /// <summary>
        /// Read by GetPDFExportParams; unknown level strings fall back to RC4 with 128 bits.
        /// </summary>
        private string encrypt_level = "RC4_128";

        private string open_password;

        private string owner_password;

        private string prohibit_copy = "off";

        private string prohibit_edit = "off";

        private string prohibit_print = "off";

        private string use_open_password = "off";

        private string use_owner_password = "off";

        /// <summary>
        /// Must be assigned before Process, because the progress handler calls it with no null
        /// check.
        /// </summary>
        public NotifyProgress notify_progress;

        public string AddOcr { get => add_ocr; set => add_ocr = value; }

        public string CompMode { get => comp_mode; set => comp_mode = value; }

        public int CompQuality
        {
            get => comp_quality;
            // Values 1 to 100 are stored as given, 0 is raised to 1, and any other value (for
            // example -5 or 150) is ignored, leaving the previous quality in place.
            set
            {
                if (0 < value && value <= 100)
                {
                    this.comp_quality = value;
                }
                else if (value == 0)
                {
                    this.comp_quality = 1;
                }
            }
        }

        public string ConvertStringNumbers { get => convert_string_numbers; set => convert_string_numbers = value; }

        public List<string> InputImage { get => input_image; set => input_image = value; }

        public string KeepLines { get => keep_lines; set => keep_lines = value; }

        /// <summary>
        /// The setter stores the engine's language name, so the getter returns for example
        /// "JapaneseModern" after "japanese" was set.
        /// </summary>
        public string Language1 { get => language1; set => language1 = RenameLanguageForCOT(value); }

        public string Language2 { get => language2; set => language2 = RenameLanguageForCOT(value); }

        public string Mode { get => mode; set => mode = value; }

        public string OnePagePerWorkSheet { get => onepage_perworksheet; set => onepage_perworksheet = value; }

        public string PageSynthesisMode { get => page_synthesis_mode; set => page_synthesis_mode = value; }

        public string Font { get => font; set => font = value; }

        public string PdfA { get => pdf_a; set => pdf_a = value; }

        public string RemoveFormatting { get => remove_formatting; set => remove_formatting = value; }

        public string SavePath { get => save_path; set => save_path = value; }

        public string TablesOnly { get => tables_only; set => tables_only = value; }

        public string Type { get => type; set => type = value; }

        public string WrapTextInBlock { get => wraptext_inblock; set => wraptext_inblock = value; }

        public string WriteRunningTitles { get => write_running_titles; set => write_running_titles = value; }

        public string EncryptLevel { get => encrypt_level; set => encrypt_level = value; }

        public string OpenPassword { get => open_password; set => open_password = value; }

        public string OwnerPassword { get => owner_password; set => owner_password = value; }

        public string ProhibitCopy { get => prohibit_copy; set => prohibit_copy = value; }

        public string ProhibitEdit { get => prohibit_edit; set => prohibit_edit = value; }

        public string ProhibitPrint { get => prohibit_print; set => prohibit_print = value; }

        public string UseOpenPassword { get => use_open_password; set => use_open_password = value; }

        public string UseOwnerPassword { get => use_owner_password; set => use_owner_password = value; }

        public CeiInfoLog TraceLog { get; set; }

        /// <summary>
        /// Maps the lowercase option keys to the engine's predefined language names, for example
        /// "simplified_chinese" to "ChinesePRC" and "numeric" to "Digits".
        /// </summary>
        private string RenameLanguageForCOT(string value)
        {
            if (value == "english")
            {
                value = "English";
            }
            else if (value == "japanese")
            {
                value = "JapaneseModern";
            }
            else if (value == "spanish")
            {
                value = "Spanish";
            }
            else if (value == "french")
            {
                value = "French";
            }
            else if (value == "german")
            {
                value = "German";
            }
            else if (value == "italian")
            {
                value = "Italian";
            }
            else if (value == "dutch")
            {
                value = "Dutch";
            }
            else if (value == "simplified_chinese")
            {
                value = "ChinesePRC";
            }
            else if (value == "traditional_chinese")
            {
                value = "ChineseTaiwan";
            }
            else if (value == "portuguese")
            {
                value = "PortugueseStandard";
            }
            else if (value == "turkish")
            {
                value = "Turkish";
            }
            else if (value == "russian")
            {
                value = "Russian";
            }
            else if (value == "korean")
            {
                value = "Korean";
            }
            else if (value == "thai")
            {
                value = "Thai";
            }
            else if (value == "vietnamese")
            {
                value = "Vietnamese";
            }
            else if (value == "arabic")
            {
                value = "Arabic";
            }
            else if (value == "numeric")
            {
                value = "Digits";
            }
            else if (value == "indonesian")
            {
                value = "Indonesian";
            }
            else if (value == "danish")
            {
                value = "Danish";
            }
            else if (value == "norwegian")
            {
                value = "Norwegian";
            }
            else if (value == "swedish")
            {
                value = "Swedish";
            }
            else if (value == "finnish")
            {
                value = "Finnish";
            }
            else if (value == "estonian")
            {
                value = "Estonian";
            }
            else if (value == "latvian")
            {
                value = "Latvian";
            }
            else if (value == "lithuanian")
            {
                value = "Lithuanian";
            }
            else if (value == "polish")
            {
                value = "Polish";
            }
            else if (value == "czech")
            {
                value = "Czech";
            }
            else if (value == "hungarian")
            {
                value = "Hungarian";
            }
            else if (value == "slovak")
            {
                value = "Slovak";
            }
            else if (value == "ukrainian")
            {
                value = "Ukrainian";
            }

            // Unmatched values are returned unchanged, so an already mapped name such as "English"
            // passes through. Matching is case-sensitive, so "Japanese" stays "Japanese" rather
            // than becoming "JapaneseModern".
            return value;
        }

        public void setupFREngine()
        {
            try
            {
                var profile = "DocumentConversion_Accuracy";
                // Loads a named predefined settings profile into the shared engine; the catch only
                // rethrows, so any failure reaches the caller unchanged.
                engine.LoadPredefinedProfile(profile);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Recognizes the pages of InputImage in their order and exports them to SavePath in the
        /// format of Type, with the settings of this object.
        /// </summary>
        public void Process()
        {
            // Records whether logging was started, so the finally block stops it only in that
            // case.
            bool is_write_log = false;

            // write log if it is neccesity
            try
            {
                // A failure while checking or starting the log is ignored, so the file is still
                // created without a log.
                if (IsWriteAbbyyLog())
                {
                    is_write_log = true;
                    string log_file = Path.Combine(Path.GetTempPath(), "COTFileCreateApp.log");
                    // The log file goes to the user's temp folder under a fixed name, so every run
                    // uses the same path.
                    engine.StartLogging(log_file, true);
                }
            }
            catch (Exception)
            {

            }

            // Created before the try so that the finally block always has a document to close.
            FRDocument doc = engine.CreateFRDocument();

            try
            {
                // Progress is counted from the first page of this document.
                last_page_num = 0;
                // The handler is subscribed before doc.Process, which is the call that raises the
                // progress events.
                doc.OnProgress += document_RecognitionOnProgress;

                foreach (string image in input_image)
                {
                    doc.AddImageFile(image, null, null);
                }

                DocumentProcessingParams dpp = engine.CreateDocumentProcessingParams();
                IRecognizerParams rparams = dpp.PageProcessingParams.RecognizerParams;
                // The two languages are joined with a comma, so the defaults give
                // "English,English" and Language1 "english" with Language2 "japanese" gives
                // "English,JapaneseModern".
                rparams.SetPredefinedTextLanguage(language1 + ',' + language2);

                // Any mode other than these two leaves the engine's own speed setting unchanged.
                if (mode == "fast_mode")
                {
                    rparams.FastMode = true;
                }
                else if (mode == "balanced_mode")
                {
                    rparams.BalancedMode = true;
                }

                // Any font other than "ocr-a" or "ocr-b" leaves the recognized text types at their
                // defaults.
                if (font == "ocr-a")
                {
                    rparams.TextTypes = (int)TextTypeEnum.TT_OCR_A;
                }
                else if (font == "ocr-b")
                {
                    rparams.TextTypes = (int)TextTypeEnum.TT_OCR_B;
                }

                // Recognition of every added page runs here, before the export format is checked.
                doc.Process(dpp);

                if (type == "pdf")
                {
                    doc.Export(save_path, FileExportFormatEnum.FEF_PDF, GetPDFExportParams());
                }
                else if (type == "docx")
                {
                    // DOCX export takes the RTF parameter object built by GetRTFExportParams.
                    doc.Export(save_path, FileExportFormatEnum.FEF_DOCX, GetRTFExportParams());
                }
                else if (type == "xlsx")
                {
                    doc.Export(save_path, FileExportFormatEnum.FEF_XLSX, GetXLExportParams());
                }
                else if (type == "pptx")
                {
                    doc.Export(save_path, FileExportFormatEnum.FEF_PPTX, GetPPTExportParams());
                }
                else
                {
                    // Thrown after recognition has already run; the finally block still closes the
                    // document and stops logging.
                    throw new InvalidDataException();
                }
            }
            catch (Exception)
            {
                // A bare throw passes the original exception on with its stack trace.
                throw;
            }
            finally
            {
                // Closing runs on success and on failure alike.
                doc.Close();

                if (is_write_log)
                {
                    engine.StopLogging();
                }
            }
        }

        private PDFExportParams GetPDFExportParams()
        {
            PDFExportParams pdf_params = engine.CreatePDFExportParams();
            pdf_params.AddTextLayer = IsOn(add_ocr);
            // Only "high" selects high compression; every other value, the default "standard"
            // among them, gives standard.
            pdf_params.CompressionMode = comp_mode == "high" ? PDFCompressionModeEnum.PCM_High : PDFCompressionModeEnum.PCM_Standard;
            pdf_params.CompressionQuality = comp_quality;
            pdf_params.PDFACompatible = IsOn(pdf_a);

            // Any other level, the default among them, is RC4 with 128 bits.
            if (encrypt_level == "RC4_40")
            {
                pdf_params.EncryptionLevel = PDFEncryptionLevelEnum.PEL_RC4_40;
            }
            else if (encrypt_level == "AES_128")
            {
                pdf_params.EncryptionLevel = PDFEncryptionLevelEnum.PEL_AES_128;
            }
            else if (encrypt_level == "AES_256")
            {
                pdf_params.EncryptionLevel = PDFEncryptionLevelEnum.PEL_AES_256;
            }
            else
            {
                pdf_params.EncryptionLevel = PDFEncryptionLevelEnum.PEL_RC4_128;
            }

            pdf_params.UseOpenPassword = IsOn(use_open_password);
            // Passwords are passed even when their Use flag is off; the flags decide whether they
            // apply.
            pdf_params.OpenPassword = open_password;
            pdf_params.UseOwnerPassword = IsOn(use_owner_password);
            pdf_params.OwnerPassword = owner_password;
            pdf_params.ProhibitCopy = IsOn(prohibit_copy);
            pdf_params.ProhibitEdit = IsOn(prohibit_edit);
            pdf_params.ProhibitPrint = IsOn(prohibit_print);
            return pdf_params;
        }

        private RTFExportParams GetRTFExportParams()
        {
            RTFExportParams rtf_params = engine.CreateRTFExportParams();
            // Only PDF, DOCX and PPTX export read write_running_titles and keep_lines options from
            // this shared set: keep_lines goes to DOCX and PPTX, and write_running_titles to DOCX,
            // XLSX and PPTX.
            rtf_params.KeepLines = IsOn(keep_lines);

            // Any other mode, the default among them, is an exact copy.
            if (page_synthesis_mode == "editable_copy")
            {
                rtf_params.PageSynthesisMode = PageSynthesisModeEnum.PSM_EditableCopy;
            }
            else if (page_synthesis_mode == "formatted_text")
            {
                rtf_params.PageSynthesisMode = PageSynthesisModeEnum.PSM_FormattedText;
            }
            else if (page_synthesis_mode == "plain_text")
            {
                rtf_params.PageSynthesisMode = PageSynthesisModeEnum.PSM_PlainText;
            }
            else
            {
                rtf_params.PageSynthesisMode = PageSynthesisModeEnum.PSM_ExactCopy;
            }

            rtf_params.WriteRunningTitles = IsOn(write_running_titles);
            return rtf_params;
        }

        private XLExportParams GetXLExportParams()
        {
            XLExportParams xl_params = engine.CreateXLExportParams();
            // Each XLSX option is a separate "on"/"off" string, and IsOn treats any value but "on"
            // as off.
            xl_params.ConvertNumberStrings = IsOn(convert_string_numbers);
            xl_params.OnePagePerWorksheet = IsOn(onepage_perworksheet);
            xl_params.RemoveFormatting = IsOn(remove_formatting);
            xl_params.TablesOnly = IsOn(tables_only);
            xl_params.WriteRunningTitles = IsOn(write_running_titles);
            return xl_params;
        }

        private PPTExportParams GetPPTExportParams()
        {
            PPTExportParams ppt_params = engine.CreatePPTExportParams();
            ppt_params.KeepLines = IsOn(keep_lines);
            ppt_params.WrapTextInBlock = IsOn(wraptext_inblock);
            ppt_params.WriteRunningTitles = IsOn(write_running_titles);
            return ppt_params;
        }

        /// <summary>
        /// The option strings are "on" or "off"; anything but "on" counts as off.
        /// </summary>
        private static bool IsOn(string value)
        {
            return value == "on";
        }

        private void document_RecognitionOnProgress(FRDocument sender, int Percent, ref bool cancel)
        {
            // Recognition is never cancelled from here.
            cancel = false;
            // Integer arithmetic turns the percentage into a count of input files: with 4 images,
            // 50 percent gives 4*50/100 = 2, and 30 percent gives 120/100 = 1.
            int per = input_image.Count * Percent / 100;
            // A count is reported only when it rises, so repeated events at the same or a lower
            // count send nothing.
            if (per > this.last_page_num)
            {
                this.notify_progress.NotifyMessage(per);
                this.last_page_num = per;
            }
        }

        private void WriteLog(string lpszMessage, CEIINFO_LOGTYPE dwFlags)
        {
            // Without a TraceLog assigned, messages are dropped.
            if (null != TraceLog)
            {
                TraceLog.WriteLog(lpszMessage, dwFlags);
            }
        }

        //---------------------------------------------------------
        //　ログの出力設定を参照する
        //---------------------------------------------------------
        public bool IsWriteAbbyyLog()
        {
            bool result = false;
            try
            {
                // Opens the per-user key read-only; a missing key returns false at once.
                using (RegistryKey rkey = Registry.CurrentUser.OpenSubKey(@"Software\QualeNix Inc.\CaptureOnTouch", false))
                {
                    if (null == rkey)
                    {
                        return (result);
                    }

                    if (rkey.GetValueNames().Contains("COTFileCreateApp_WriteLog"))
                    {
                        // The value must be a DWORD for the int cast; a value of another type
                        // throws, and the catch then yields false, as does any number other than
                        // 1.
                        result = (int)rkey.GetValue("COTFileCreateApp_WriteLog") == 1;
                    }
                }
            }
            catch
            {
                result = false;
            }
            return (result);
        }
    }
}
