namespace FREngine
{
    public interface XLExportParams
    {
        bool ConvertNumberStrings { get; set; }

        /// <summary>
        /// When true, each page goes to a worksheet of its own; when false, all pages share one.
        /// </summary>
        bool OnePagePerWorksheet { get; set; }

        bool RemoveFormatting { get; set; }

        bool TablesOnly { get; set; }

        bool WriteRunningTitles { get; set; }
    }
}
