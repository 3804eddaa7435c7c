// Part of the stand-in for the OCR engine (see Engine.cs): a page, its image and its layout.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using FREngine;

namespace FREngineStub
{
    class Page : IFRPage, IImageDocument, IImage, ILayout, ILayoutBlocks
    {
        private static readonly ColorMatrix Inversion = new ColorMatrix(new[]
        {
            new float[] { -1, 0, 0, 0, 0 },
            new float[] { 0, -1, 0, 0, 0 },
            new float[] { 0, 0, -1, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 1, 1, 1, 0, 1 }
        });

        private readonly Engine engine;
        private readonly List<Block> blocks = new List<Block>();
        private readonly string path;

        /// <summary>
        /// Saves the image as a PNG file at path, which has no extension yet; tesseract's output
        /// files for the page are named after it too.
        /// </summary>
        internal Page(Engine engine, Image image, string path)
        {
            this.engine = engine;
            this.path = path;
            image.Save(ImagePath, ImageFormat.Png);
            Width = image.Width;
            Height = image.Height;
            XResolution = Resolution(image.HorizontalResolution);
            YResolution = Resolution(image.VerticalResolution);
            if (image.PixelFormat == PixelFormat.Format1bppIndexed)
            {
                ImageColorType = ImageColorTypeEnum.ICT_BlackWhite;
            }
            else if (image.PixelFormat == PixelFormat.Format16bppGrayScale
                || (image.PixelFormat == PixelFormat.Format8bppIndexed && image.Palette.Entries.All(c => c.R == c.G && c.G == c.B)))
            {
                ImageColorType = ImageColorTypeEnum.ICT_Gray;
            }
            else
            {
                ImageColorType = ImageColorTypeEnum.ICT_Color;
            }
        }

        internal string ImagePath => path + ".png";

        /// <summary>
        /// The page as a PDF file with tesseract's text layer, once RecognizePage has run.
        /// </summary>
        internal string PdfPath => path + ".pdf";

        /// <summary>
        /// What was read on the page, one line of text a line.
        /// </summary>
        internal string Text { get; private set; } = "";

        public IImageDocument ImageDocument => this;

        public ILayout Layout => this;

        public ILayoutBlocks Blocks => this;

        public int SourceImageXResolution => XResolution;

        public ImageColorTypeEnum ImageColorType { get; }

        public IImage ColorImage => this;

        public int Width { get; }

        public int Height { get; }

        public int XResolution { get; }

        public int YResolution { get; }

        public void WriteToFile(string FileName, ImageFileFormatEnum Format, IImageModification Modification, object ExtendedParams)
        {
            throw new NotImplementedException();
        }

        public IBlock AddNew(BlockTypeEnum BlockType, IRegion Region, int Index)
        {
            engine.Log();
            var block = new Block(((Region)Region).Rectangle);
            blocks.Insert(Index < 0 ? blocks.Count : Index, block);
            return block;
        }

        /// <summary>
        /// Reads each text block of the layout; the page text is theirs, in layout order.
        /// </summary>
        public void Recognize(object Callback, object StopFlag)
        {
            engine.Log();
            var texts = new List<string>();
            for (int i = 0; i < blocks.Count; i++)
            {
                texts.Add(ReadBlock(blocks[i], path + "-block" + i + ".png"));
            }
            Text = string.Join(Environment.NewLine, texts.Where(t => t.Length > 0));
        }

        /// <summary>
        /// Reads the whole page, and leaves the page with its text layer at PdfPath.
        /// </summary>
        internal void RecognizePage(string languages)
        {
            Text = Tesseract.Read(ImagePath, XResolution, languages, true);
        }

        /// <summary>
        /// A text block holds dark text on a light ground once its image is inverted as asked, so
        /// a block whose image is mostly dark then has nothing to read. A block must lie within
        /// the page.
        /// </summary>
        private string ReadBlock(Block block, string blockPath)
        {
            Rectangle rect = block.Rectangle;
            if (rect.IsEmpty || !new Rectangle(0, 0, Width, Height).Contains(rect))
            {
                throw new ArgumentOutOfRangeException(nameof(block), $"The block {rect} does not lie within the page of {Width} x {Height} pixels.");
            }
            using (Image source = Image.FromFile(ImagePath))
            using (var crop = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(crop))
                using (var attributes = new ImageAttributes())
                {
                    if (block.InvertImage)
                    {
                        attributes.SetColorMatrix(Inversion);
                    }
                    graphics.DrawImage(source, new Rectangle(0, 0, rect.Width, rect.Height), rect.X, rect.Y, rect.Width, rect.Height, GraphicsUnit.Pixel, attributes);
                }
                if (IsMostlyDark(crop))
                {
                    return "";
                }
                crop.Save(blockPath, ImageFormat.Png);
            }
            return Tesseract.Read(blockPath, XResolution, ((RecognizerParams)block.RecognizerParams).Languages, false);
        }

        private static bool IsMostlyDark(Bitmap image)
        {
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                long dark = 0;
                for (int y = 0; y < data.Height; y++)
                {
                    for (int x = 0; x < data.Width; x++)
                    {
                        int i = y * data.Stride + x * 3;
                        if (bytes[i] + bytes[i + 1] + bytes[i + 2] < 3 * 128)
                        {
                            dark++;
                        }
                    }
                }
                return dark * 2 > (long)data.Width * data.Height;
            }
            finally
            {
                image.UnlockBits(data);
            }
        }

        /// <summary>
        /// GDI+ reports a file without a resolution as 96 dpi on Windows; libgdiplus gives 0.
        /// </summary>
        private static int Resolution(float dpi)
        {
            return dpi > 0 ? (int)Math.Round(dpi) : 96;
        }
    }
}
