using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace COTApps.Tests
{
    /// <summary>
    /// The OCR program always serves the same pipe, so these tests never run side by side.
    /// </summary>
    [CollectionDefinition("OCRProcessingApp", DisableParallelization = true)]
    public class OcrProcessingCollection
    {
    }

    [Collection("OCRProcessingApp")]
    public class OcrProcessingTests : IDisposable
    {
        private readonly string folder = TestImages.NewFolder();

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A zone_ocr request for the zone given in 300 dpi units.
        /// </summary>
        private static JObject ZoneOcr(string image, int x, int y, int width, int height)
        {
            return new JObject
            {
                ["cmd"] = "zone_ocr",
                ["image_path"] = image,
                ["parameter"] = new JObject
                {
                    ["language_1"] = "english", ["language_2"] = "english", ["font"] = "default", ["mode"] = "default",
                    ["x_pos"] = x, ["y_pos"] = y, ["width"] = width, ["height"] = height
                }
            };
        }

        private static string ReadText(RunningProgram app, JObject request)
        {
            JObject reply = app.Send(request);
            Assert.Equal("success", (string)reply["result"]);
            return ((string)reply["text"]).Trim();
        }

        /// <summary>
        /// Clicks the OCR window's button at x as a user does (xdotool), and gives it a second.
        /// </summary>
        private static void Click(int x)
        {
            Process.Start("xdotool", $"search --name ^Form1$ mousemove --window %1 {x} 22 click 1").WaitForExit();
            Thread.Sleep(1000);
        }

        [Fact]
        public void StartAndStopKeepOneServerServing()
        {
            const int start = 40, stop = 120;
            const string request = "{\"cmd\":\"scan\"}";
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                Assert.Equal("error", (string)app.Send(request)["result"]);
                // Start while serving, then Stop and Start within one wait: the loop serves on.
                Click(start);
                Click(stop);
                Click(start);
                Assert.Equal("error", (string)app.Send(request)["result"]);
                // Stop ends the loop after the next request; Start then serves anew.
                Click(stop);
                Assert.Equal("error", (string)app.Send(request)["result"]);
                Click(start);
                Assert.Equal("error", (string)app.Send(request)["result"]);
            }
        }

        [Fact]
        public void AppCloseEndsTheProgramWithoutAReply()
        {
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                Assert.Null(app.Send("{\"cmd\":\"app_close\"}"));
                Assert.True(app.WaitForExit());
            }
        }

        [Fact]
        public void BadRequestsGetErrorRepliesAndServingGoesOn()
        {
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                string[] requests =
                {
                    "{\"image_path\":\"a.jpg\"}",
                    "{\"cmd\":\"scan\"}",
                    "{\"cmd\":\"zone_ocr\",\"parameter\":{}}",
                    "{\"cmd\":\"zone_ocr\",\"image_path\":\"a.jpg\"}",
                    "zone_ocr"
                };
                foreach (string request in requests)
                {
                    JObject reply = app.Send(request);
                    Assert.Equal("error", (string)reply["result"]);
                    Assert.Equal("", (string)reply["text"]);
                    Assert.NotEqual(0, (int)reply["error_code"]);
                    Assert.False(string.IsNullOrEmpty((string)reply["error_message"]));
                }
            }
        }

        [Fact]
        public void ZoneOcrReturnsTheWordInTheRectangleOnly()
        {
            string image = TestImages.Page(folder, "page", 300, false, ("APPLE", 40), ("RIVER", 700));
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                Assert.Equal("RIVER", ReadText(app, ZoneOcr(image, 650, 50, 530, 200)));
            }
        }

        [Fact]
        public void ZoneIsScaledFrom300DpiToTheImageResolution()
        {
            string image = TestImages.Page(folder, "page600", 600, false, ("APPLE", 40), ("RIVER", 700));
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                Assert.Equal("RIVER", ReadText(app, ZoneOcr(image, 650, 50, 530, 200)));
            }
        }

        [Fact]
        public void ZoneIsClippedToTheImage()
        {
            string image = TestImages.Page(folder, "page", 300, false, ("APPLE", 40), ("RIVER", 700));
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                // Width and height past the edges are cut at the edges.
                Assert.Equal("RIVER", ReadText(app, ZoneOcr(image, 650, 50, 5000, 5000)));
                // An origin outside the image moves to 0, and the zone then spans the image.
                string text = ReadText(app, ZoneOcr(image, 1500, 400, 0, 0));
                Assert.Contains("APPLE", text);
                Assert.Contains("RIVER", text);
            }
        }

        [Fact]
        public void WhiteTextOnBlackIsReadThroughTheInvertedBlock()
        {
            string image = TestImages.Page(folder, "inverted", 300, true, ("APPLE", 40), ("RIVER", 700));
            using (RunningProgram app = RunningProgram.StartOcr())
            {
                Assert.Equal("RIVER", ReadText(app, ZoneOcr(image, 650, 50, 530, 200)));
            }
        }
    }
}
