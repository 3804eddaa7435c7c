// Part of the stand-in for the OCR engine (see Engine.cs): recognition, handed on to Debian's
// tesseract command.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace FREngineStub
{
    static class Tesseract
    {
        /// <summary>
        /// tesseract's names for the engine's predefined languages. Digits has no language of its
        /// own there and is read as English.
        /// </summary>
        private static readonly Dictionary<string, string> Names = new Dictionary<string, string>
        {
            { "English", "eng" }, { "JapaneseModern", "jpn" }, { "Spanish", "spa" }, { "French", "fra" },
            { "German", "deu" }, { "Italian", "ita" }, { "Dutch", "nld" }, { "ChinesePRC", "chi_sim" },
            { "ChineseTaiwan", "chi_tra" }, { "PortugueseStandard", "por" }, { "Turkish", "tur" },
            { "Russian", "rus" }, { "Korean", "kor" }, { "Thai", "tha" }, { "Vietnamese", "vie" },
            { "Arabic", "ara" }, { "Digits", "eng" }, { "Indonesian", "ind" }, { "Danish", "dan" },
            { "Norwegian", "nor" }, { "Swedish", "swe" }, { "Finnish", "fin" }, { "Estonian", "est" },
            { "Latvian", "lav" }, { "Lithuanian", "lit" }, { "Polish", "pol" }, { "Czech", "ces" },
            { "Hungarian", "hun" }, { "Slovak", "slk" }, { "Ukrainian", "ukr" }
        };

        /// <summary>
        /// Turns "English,JapaneseModern" into "eng+jpn"; a name it does not know is passed on
        /// as it is.
        /// </summary>
        internal static string Languages(string languageNames)
        {
            return string.Join("+", languageNames.Split(',')
                .Select(name => Names.TryGetValue(name.Trim(), out string code) ? code : name.Trim())
                .Distinct());
        }

        /// <summary>
        /// Reads the image and returns its text. A block is read as one uniform block of text; a
        /// whole page with tesseract's own page layout analysis, and it is also written as a PDF
        /// file with the text layer, beside the image.
        /// </summary>
        internal static string Read(string imagePath, int dpi, string languages, bool wholePage)
        {
            string outputBase = Path.ChangeExtension(imagePath, null);
            string arguments = $"\"{imagePath}\" \"{outputBase}\" --dpi {dpi} -l {languages}"
                + (wholePage ? " txt pdf" : " --psm 6 txt");
            var info = new ProcessStartInfo("tesseract", arguments)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(info))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("tesseract: " + error.Trim());
                }
            }
            return File.ReadAllText(outputBase + ".txt").Trim();
        }
    }
}
