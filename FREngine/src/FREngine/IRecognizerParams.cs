namespace FREngine
{
    public interface IRecognizerParams
    {
        /// <summary>
        /// Takes one or more predefined language names separated by commas, for example
        /// "English,JapaneseModern".
        /// </summary>
        void SetPredefinedTextLanguage(string LanguageName);

        bool FastMode { get; set; }

        bool BalancedMode { get; set; }

        /// <summary>
        /// A combination of TextTypeEnum values.
        /// </summary>
        int TextTypes { get; set; }
    }
}
