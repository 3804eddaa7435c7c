using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace COTApps.Tests
{
    public class FileCreateTests : IDisposable
    {
        private readonly string folder = TestImages.NewFolder();
        private readonly string[] images;

        public FileCreateTests()
        {
            images = new[]
            {
                TestImages.Page(folder, "page1", 300, false, ("APPLE", 300)),
                TestImages.Page(folder, "page2", 300, false, ("RIVER", 300))
            };
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A file_create request with every parameter of the type at its default, then the given
        /// ones; "security" entries go into the PDF security object.
        /// </summary>
        private JObject FileCreate(string type, string savePath, object parameters = null, string[] imageList = null)
        {
            var parameter = new JObject { ["language_1"] = "english", ["language_2"] = "english", ["font"] = "default", ["mode"] = "default" };
            if (type == "pdf")
            {
                parameter.Merge(JObject.Parse(@"{ ""add_ocr"": ""on"", ""comp_mode"": ""standard"", ""comp_quality"": 75, ""pdfa"": ""off"",
                    ""security"": { ""encrypt_level"": ""RC4_128"", ""open_password"": """", ""owner_password"": """", ""prohibit_copy"": ""off"",
                    ""prohibit_edit"": ""off"", ""prohibit_print"": ""off"", ""use_open_password"": ""off"", ""use_owner_password"": ""off"" } }"));
            }
            else if (type == "xlsx")
            {
                parameter.Merge(JObject.Parse(@"{ ""convert_string_numbers"": ""on"", ""onepage_perworksheet"": ""off"", ""remove_formatting"": ""off"",
                    ""tables_only"": ""off"", ""write_running_titles"": ""on"" }"));
            }
            else
            {
                parameter.Merge(JObject.Parse(@"{ ""keep_lines"": ""off"", ""page_synthesis_mode"": ""exact_copy"", ""wraptext_inblock"": ""off"",
                    ""write_running_titles"": ""on"" }"));
            }
            if (parameters != null)
            {
                parameter.Merge(JObject.FromObject(parameters));
            }
            return new JObject
            {
                ["cmd"] = "file_create",
                ["type"] = type,
                ["save_path"] = savePath,
                ["image_list"] = new JArray(imageList ?? images),
                ["parameter"] = parameter
            };
        }

        private static void AssertSuccess(JObject reply)
        {
            Assert.Equal("success", (string)reply["result"]);
            Assert.Equal(0, (int)reply["error_code"]);
        }

        private static string[] ZipEntries(string path, string prefix)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                return zip.Entries.Select(e => e.FullName).Where(n => n.StartsWith(prefix) && n.EndsWith(".xml")).ToArray();
            }
        }

        private static string ZipText(string path, string entry)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            using (var reader = new StreamReader(zip.GetEntry(entry).Open()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Runs a command such as pdfinfo and returns its exit code and its standard output.
        /// </summary>
        private static (int ExitCode, string Output) Run(string command, string arguments)
        {
            var info = new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process tool = Process.Start(info))
            {
                string text = tool.StandardOutput.ReadToEnd();
                tool.StandardError.ReadToEnd();
                tool.WaitForExit();
                return (tool.ExitCode, text);
            }
        }

        [Fact]
        public void AppCloseEndsTheProgramWithoutAReply()
        {
            using (RunningProgram app = RunningProgram.StartFileCreate("0"))
            {
                Assert.Null(app.Send("{\"cmd\":\"app_close\"}"));
                Assert.True(app.WaitForExit());
            }
        }

        [Fact]
        public void BadRequestsGetErrorRepliesAndNoFile()
        {
            string savePath = Path.Combine(folder, "out.pdf");
            using (RunningProgram app = RunningProgram.StartFileCreate("0"))
            {
                var requests = new[] { "type", "save_path", "image_list", "parameter" }
                    .Select(key => { JObject request = FileCreate("pdf", savePath); request.Remove(key); return request.ToString(); })
                    .Concat(new[] { "{\"type\":\"pdf\"}", "{\"cmd\":\"file_open\"}", "file_create" })
                    .Append(FileCreate("pdf", savePath, null, new[] { Path.Combine(folder, "missing.jpg") }).ToString());
                foreach (string request in requests)
                {
                    JObject reply = app.Send(request);
                    Assert.Equal("error", (string)reply["result"]);
                    Assert.NotEqual(0, (int)reply["error_code"]);
                    Assert.False(string.IsNullOrEmpty((string)reply["error_message"]));
                }
            }
            Assert.False(File.Exists(savePath));
        }

        [Fact]
        public void PdfHoldsThePagesWithTheirTextAndReportsEachPage()
        {
            string withText = Path.Combine(folder, "text.pdf");
            string imagesOnly = Path.Combine(folder, "images.pdf");
            using (RunningProgram app = RunningProgram.StartFileCreate("4242"))
            {
                AssertSuccess(app.Send(FileCreate("pdf", withText)));
                Assert.Contains("hWnd=4242 Msg=32817 wParam=1 lParam=0\nPostMessageW hWnd=4242 Msg=32817 wParam=2 lParam=0", app.Output);
                AssertSuccess(app.Send(FileCreate("pdf", imagesOnly, new { add_ocr = "off" })));
            }
            Assert.Contains("Pages:           2", Run("pdfinfo", $"\"{withText}\"").Output);
            string text = Run("pdftotext", $"\"{withText}\" -").Output;
            Assert.True(text.IndexOf("APPLE") >= 0 && text.IndexOf("RIVER") > text.IndexOf("APPLE"), text);
            Assert.Contains("Pages:           2", Run("pdfinfo", $"\"{imagesOnly}\"").Output);
            Assert.Equal("", Run("pdftotext", $"\"{imagesOnly}\" -").Output.Trim());
        }

        [Fact]
        public void PdfSecurityKeepsTheFileShutAndPrintingProhibited()
        {
            string savePath = Path.Combine(folder, "secure.pdf");
            var security = new
            {
                security = new
                {
                    encrypt_level = "AES_256", use_open_password = "on", open_password = "open-sesame",
                    use_owner_password = "on", owner_password = "owner", prohibit_print = "on"
                }
            };
            using (RunningProgram app = RunningProgram.StartFileCreate("0"))
            {
                AssertSuccess(app.Send(FileCreate("pdf", savePath, security)));
            }
            Assert.NotEqual(0, Run("pdfinfo", $"\"{savePath}\"").ExitCode);
            var opened = Run("pdfinfo", $"-upw open-sesame \"{savePath}\"");
            Assert.Equal(0, opened.ExitCode);
            Assert.Contains("print:no copy:yes change:yes", opened.Output);
            Assert.Contains("algorithm:AES-256", opened.Output);
        }

        [Fact]
        public void DocxHoldsTheTextOfBothPages()
        {
            string savePath = Path.Combine(folder, "out.docx");
            using (RunningProgram app = RunningProgram.StartFileCreate("0"))
            {
                AssertSuccess(app.Send(FileCreate("docx", savePath)));
            }
            string document = ZipText(savePath, "word/document.xml");
            Assert.Matches("APPLE.*w:type=\"page\".*RIVER", document);
        }

        [Fact]
        public void XlsxHasOneSheetOrOneSheetPerPage()
        {
            string oneSheet = Path.Combine(folder, "one.xlsx");
            string sheetPerPage = Path.Combine(folder, "two.xlsx");
            using (RunningProgram app = RunningProgram.StartFileCreate("0"))
            {
                AssertSuccess(app.Send(FileCreate("xlsx", oneSheet)));
                AssertSuccess(app.Send(FileCreate("xlsx", sheetPerPage, new { onepage_perworksheet = "on" })));
            }
            Assert.Single(ZipEntries(oneSheet, "xl/worksheets/"));
            Assert.Matches("APPLE.*RIVER", ZipText(oneSheet, "xl/worksheets/sheet1.xml"));
            Assert.Equal(2, ZipEntries(sheetPerPage, "xl/worksheets/").Length);
        }

        [Fact]
        public void PptxHasASlidePerPage()
        {
            string savePath = Path.Combine(folder, "out.pptx");
            using (RunningProgram app = RunningProgram.StartFileCreate("0"))
            {
                AssertSuccess(app.Send(FileCreate("pptx", savePath)));
            }
            Assert.Equal(2, ZipEntries(savePath, "ppt/slides/slide").Length);
            Assert.Contains("RIVER", ZipText(savePath, "ppt/slides/slide2.xml"));
        }
    }
}
