namespace FREngine
{
    public interface IFRPage
    {
        IImageDocument ImageDocument { get; }

        ILayout Layout { get; }

        /// <summary>
        /// Recognizes the text blocks of the page layout. Callback and StopFlag may be null.
        /// </summary>
        void Recognize(object Callback, object StopFlag);
    }
}
