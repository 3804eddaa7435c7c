// Part of the stand-in for the OCR engine (see Engine.cs): text blocks, regions and the
// recognition parameters.
using System.Drawing;
using FREngine;

namespace FREngineStub
{
    class Block : IBlock, ITextBlock, IImageProcessingParams
    {
        internal Block(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }

        internal Rectangle Rectangle { get; }

        public ITextBlock GetAsTextBlock()
        {
            return this;
        }

        public IRecognizerParams RecognizerParams { get; } = new RecognizerParams();

        public IImageProcessingParams ImageProcessingParams => this;

        public bool InvertImage { get; set; }
    }

    /// <summary>
    /// Several rectangles make one region; a block reads the rectangle that bounds them all.
    /// </summary>
    class Region : IRegion
    {
        internal Rectangle Rectangle { get; private set; }

        public void AddRect(int Left, int Top, int Right, int Bottom)
        {
            Rectangle rect = Rectangle.FromLTRB(Left, Top, Right, Bottom);
            Rectangle = Rectangle.IsEmpty ? rect : Rectangle.Union(Rectangle, rect);
        }
    }

    /// <summary>
    /// FastMode, BalancedMode and TextTypes are kept but do not change what tesseract reads.
    /// </summary>
    class RecognizerParams : IRecognizerParams
    {
        private string languageNames = "English";

        public void SetPredefinedTextLanguage(string LanguageName)
        {
            languageNames = LanguageName;
        }

        internal string Languages => Tesseract.Languages(languageNames);

        public bool FastMode { get; set; }

        public bool BalancedMode { get; set; }

        public int TextTypes { get; set; }
    }

    class ProcessingParams : DocumentProcessingParams, IPageProcessingParams
    {
        public IPageProcessingParams PageProcessingParams => this;

        public IRecognizerParams RecognizerParams { get; } = new RecognizerParams();
    }
}
