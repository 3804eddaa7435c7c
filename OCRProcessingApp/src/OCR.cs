/*
 * Runs text recognition on one rectangle of a single image file through the inherited engine and
 * stores the recognized text in ResultText. Callers set the position, size, languages, mode, font
 * and input path through the properties, then call Process. Process rescales and clamps the
 * rectangle against the loaded image, adds two text blocks over it, recognizes the page, exports
 * it to a temporary text file and reads that file back. Process writes the adjusted coordinates
 * back into the same fields, so a later call starts from those values. Engine logging is turned on
 * for a run only when IsWriteAbbyyLog finds a flag in the current user's registry.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using COTFileCreateApp;

namespace OCRProcessingApp
{
    class OCR : EngineLoader
    {
        /// <summary>
        /// Default region size in pixels. Process rescales it by resolution and shrinks it to fit
        /// the image, and treats zero or a negative value as reaching to the image edge.
        /// </summary>
        private int width = 2481;
        private int height = 3507;
        /// <summary>
        /// Region origin. The Xpos and Ypos setters raise negative values to 0, and Process checks
        /// them again against the image size.
        /// </summary>
        private int x_pos;
        private int y_pos;
        /// <summary>
        /// These defaults are stored as given and do not go through RenameLanguageForCOT. Process
        /// joins both languages with a comma when passing them to the engine.
        /// </summary>
        private string language1 = "English";
        private string language2 = "English";
        private string input_image = "";
        /// <summary>
        /// Process compares this with "fast_mode" and "balanced_mode". Any other value leaves the
        /// recognizer speed settings unchanged.
        /// </summary>
        private string mode = "default";
        /// <summary>
        /// Only "ocr-a" and "ocr-b" restrict the recognized text types. Any other value leaves them
        /// as the engine sets them.
        /// </summary>
        private string font = "default";
        /// <summary>
        /// Replaced by Process with the whole exported text of the page.
        /// </summary>
        private string result_text = "";

        public int Xpos
        {
            get
            {
                return x_pos;
            }

            // Clamps at assignment, so -15 becomes 0. There is no upper bound here, because that
            // check needs the image size and happens in Process.
            set
            {
                x_pos = value;

                if (x_pos < 0)
                {
                    x_pos = 0;
                }
            }
        }

        public int Ypos
        {
            get
            {
                return y_pos;
            }

            set
            {
                y_pos = value;

                if (y_pos < 0)
                {
                    y_pos = 0;
                }
            }
        }

        public int Width
        {
            get
            {
                return width;
            }

            // No check here. Process replaces a zero, negative or too-large width.
            set
            {
                width = value;
            }
        }

        public int Height
        {
            get
            {
                return height;
            }

            set
            {
                height = value;
            }
        }

        public string Language1
        {
            get
            {
                return language1;
            }

            // Stores the engine's language name, so "japanese" is kept as "JapaneseModern".
            set
            {
                language1 = RenameLanguageForCOT(value);
            }
        }

        public string Language2
        {
            get
            {
                return language2;
            }

            set
            {
                language2 = RenameLanguageForCOT(value);
            }
        }

        public string InputImage
        {
            get
            {
                return input_image;
            }

            set
            {
                input_image = value;
            }
        }

        public string Mode
        {
            get
            {
                return mode;
            }

            set
            {
                mode = value;
            }
        }

        public string Font
        {
            get
            {
                return font;
            }

            set
            {
                font = value;
            }
        }

        public string ResultText
        {
            get
            {
                return result_text;
            }

            set
            {
                result_text = value;
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive equality against a fixed list of lowercase names. Any value
        /// not in the list, such as an already mapped "English", "Japanese" or null, is returned
        /// unchanged and reaches the engine as is.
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
                // Maps to the engine's digits-only language instead of a spoken language.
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

            return value;
        }

        public OCR()
        {

        }

        /// <summary>
        /// Loads the "FieldLevelRecognition" predefined profile on the inherited engine, and any
        /// failure is rethrown to the caller.
        /// </summary>
        public void setupFREngine()
        {
            try
            {
                string predefinedProfileName = "FieldLevelRecognition";

                // Initialize the FREngine with the predefined profile
                engine.LoadPredefinedProfile(predefinedProfileName);
            }
            catch (Exception)
            {
                throw;
            }
        }


        public void Process()
        {
            // Records whether logging was switched on, so the finally block stops it only in that
            // case.
            bool is_write_log = false;

            // write log if it is neccesity
            try
            {
                // Any exception while reading the flag or starting the log is swallowed, so
                // recognition still runs without a log file.
                if (IsWriteAbbyyLog())
                {
                    is_write_log = true;
                    string log_file = Path.Combine(Path.GetTempPath(), "OCRProcessingApp.log");
                    engine.StartLogging(log_file, true);
                }
            }
            catch (Exception)
            {

            }

            string input_file = input_image;

            // Created before the try so the finally block can close it even when adding the image
            // or recognition throws.
            FREngine.IFRDocument doc = engine.CreateFRDocument();

            try
            {
                // Add a source image to FREngine::FRDocument
                doc.AddImageFile(
                    input_file /* The name of the input file */, 
                    null /* FinereaderEngine.FileImportType FileType = FileType_Unknown */, 
                    null /* ImprocIFace.ImageDocumentPreprocessingParams PreprocessingParams = no preprocessing */
                );                



                // Get FRPage
                FREngine.IFRPage page = doc.Pages.Item(0);


                // Only the first page of the file is processed, and its resolution and colour type
                // decide the scaling below.
                FREngine.IImageDocument imageDoc = page.ImageDocument;

                // Coordinates are treated as given at 600 dpi for black-and-white images and at
                // 300 dpi for other images. They are scaled only when the image resolution is
                // higher, and lower resolutions leave them untouched. The horizontal resolution is
                // used for both axes. For example, a colour image at 600 dpi doubles a width of
                // 2481 to 4962, and a black-and-white image at 1200 dpi turns x 100 into 200.
                // Multiplying before dividing leaves integer truncation to the last step.
                int dpi = imageDoc.SourceImageXResolution;
                if (dpi > 600 && imageDoc.ImageColorType == FREngine.ImageColorTypeEnum.ICT_BlackWhite)
                {
                    x_pos = x_pos * dpi / 600;
                    y_pos = y_pos * dpi / 600;
                    width = width * dpi / 600;
                    height = height * dpi / 600;
                }
                else if (dpi > 300 && imageDoc.ImageColorType != FREngine.ImageColorTypeEnum.ICT_BlackWhite)
                {
                    x_pos = x_pos * dpi / 300;
                    y_pos = y_pos * dpi / 300;
                    width = width * dpi / 300;
                    height = height * dpi / 300;
                }

                var colorImage = imageDoc.ColorImage;
                int imageHeight = colorImage.Height;
                int imageWidth = colorImage.Width;

                // Clamping uses the image's pixel size. An origin outside the image falls back to
                // 0, then width and height are cut to what remains from the origin. For a
                // 2000-pixel-wide image with x 2500 and width 2481, x becomes 0 and width becomes
                // 2000. With x 500 and width 0, width becomes 1500.
                if (x_pos < 0 || x_pos >= imageWidth)
                {
                    x_pos = 0;
                }

                if (y_pos < 0 || y_pos >= imageHeight)
                {
                    y_pos = 0;
                }

                if (width <= 0 || width > imageWidth - x_pos)
                {
                    width = imageWidth - x_pos;
                }

                if (height <= 0 || height > imageHeight - y_pos)
                {
                    height = imageHeight - y_pos;
                }


                // Add new block to page
                FREngine.IRegion region1 = engine.CreateRegion();
                // The rectangle is passed as two corners: the origin and the origin plus the size.
                region1.AddRect(x_pos, y_pos, x_pos + width, y_pos + height);
                FREngine.IBlock block = page.Layout.Blocks.AddNew(FREngine.BlockTypeEnum.BT_Text, region1, -1);

                // recognize text with some language option
                FREngine.IRecognizerParams rparams = block.GetAsTextBlock().RecognizerParams;
                // Both languages are enabled together, for example "English,JapaneseModern". When
                // both are the same, the name simply appears twice.
                rparams.SetPredefinedTextLanguage(language1 + ',' + language2);

                if (mode == "fast_mode")
                {
                    rparams.FastMode = true;
                }
                else if (mode == "balanced_mode")
                {
                    rparams.BalancedMode = true;
                }

                if (font == "ocr-a")
                {
                    rparams.TextTypes = (int)FREngine.TextTypeEnum.TT_OCR_A;
                }
                else if (font == "ocr-b")
                {
                    rparams.TextTypes = (int)FREngine.TextTypeEnum.TT_OCR_B;
                }

                // Add new block to page
                FREngine.IRegion region2 = engine.CreateRegion();
                region2.AddRect(x_pos, y_pos, x_pos + width, y_pos + height);
                // A second text block over the same rectangle with the same language, mode and
                // font settings. It differs only in InvertImage, so the same area is also
                // recognized with its colours inverted. Both blocks belong to the page layout that
                // is recognized and exported.
                FREngine.ITextBlock block2 = page.Layout.Blocks.AddNew(FREngine.BlockTypeEnum.BT_Text, region2, -1).GetAsTextBlock();
                FREngine.IRecognizerParams rparams2 = block2.RecognizerParams;
                rparams2.SetPredefinedTextLanguage(language1 + ',' + language2);
                block2.ImageProcessingParams.InvertImage = true;

                if (mode == "fast_mode")
                {
                    rparams2.FastMode = true;
                }
                else if (mode == "balanced_mode")
                {
                    rparams2.BalancedMode = true;
                }

                if (font == "ocr-a")
                {
                    rparams2.TextTypes = (int)FREngine.TextTypeEnum.TT_OCR_A;
                }
                else if (font == "ocr-b")
                {
                    rparams2.TextTypes = (int)FREngine.TextTypeEnum.TT_OCR_B;
                }


                 
                // Recognize Layout
                page.Recognize(
                    null /* FinereaderEngine.IPageRecognizeProgressCallback Callback = null */, 
                    null /* FinereaderEngine.IPageRecognizeStopFlag StopFlag = null */
                );



                // Export text to file
                string output_file = Path.Combine(Path.GetTempPath(), "image_recognation.txt");
                // The text goes to a fixed file name in the temp folder. It is read back whole
                // into ResultText and then deleted.
                doc.Export(
                   output_file /* The name of the resulting file */,
                   FREngine.FileExportFormatEnum.FEF_TextUnicodeDefaults /* The format of the resulting file */,
                   null /* FinereaderEngine.IExportParams ExportParams = no export params */
                );

                // The reader is disposed before the delete below, so the file is no longer open
                // when it is removed.
                using (var streamReader = new StreamReader(output_file))
                {
                    result_text = streamReader.ReadToEnd();
                }

                File.Delete(output_file);
            }

            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Close FRDocument

                doc.Close();

                // Pairs StopLogging with the StartLogging made at the top, and only when that
                // branch ran.
                if (is_write_log)
                {
                    engine.StopLogging();
                }
            }

           
        }

        ~OCR()
        {
        }

        /// <summary>
        /// Returns true only when the application's key under the current user exists and its value
        /// OCRProcessingApp_WriteLog is present and equals the integer 1. A missing key or value
        /// gives false. A value that is not an integer makes the cast throw, and the catch turns
        /// that into false.
        /// </summary>
        public bool IsWriteAbbyyLog()
        {
            bool isWriteLog = false;
            const string RegCaptOnTouchPath = "Software\\Canon Electronics Inc.\\CaptureOnTouch";

            try
            {
                // Opened read-only, and the using block disposes the key on every return path,
                // including the early return.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegCaptOnTouchPath, false))
                {
                    if (key == null)
                    {
                        return isWriteLog;
                    }

                    var keys = key.GetValueNames();
                    if (keys.Contains("OCRProcessingApp_WriteLog"))
                    {
                        isWriteLog = ((int)key.GetValue("OCRProcessingApp_WriteLog") == 1);
                    }
                }
            }
            catch
            {
                isWriteLog = false;
            }

            return isWriteLog;
        }
    }
}
