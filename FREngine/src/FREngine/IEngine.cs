/*
 * COM interface to the engine. Factory methods hand back parameter, document, collection and
 * region objects as COM interfaces, StartLogging and StopLogging bracket a log file, and two
 * properties hold the parent window and title. Strings cross the boundary as BSTRs.
 */
using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// The Guid binds this type to the engine's interface ID, and each DispId must match the
    /// engine's dispatch IDs. Member order is the order the runtime uses for vtable slots, so
    /// members should not be reordered or inserted casually.
    /// </summary>
    [ComImport]
    [Guid("12001031-0000-1056-976E-008048D53AE3")]
    public interface IEngine
    {
        [DispId(2)]
        long ParentWindow { get; set; }

        [DispId(3)]
        string ApplicationTitle { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(19)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DocumentProcessingParams CreateDocumentProcessingParams();

        [DispId(31)]
        [return: MarshalAs(UnmanagedType.Interface)]
        PrepareImageMode CreatePrepareImageMode();

        [DispId(34)]
        [return: MarshalAs(UnmanagedType.Interface)]
        PDFExportParams CreatePDFExportParams();

        [DispId(35)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RTFExportParams CreateRTFExportParams();

        [DispId(37)]
        [return: MarshalAs(UnmanagedType.Interface)]
        XLExportParams CreateXLExportParams();

        [DispId(40)]
        [return: MarshalAs(UnmanagedType.Interface)]
        PPTExportParams CreatePPTExportParams();

        [DispId(51)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IIntsCollection CreateIntsCollection();

        [DispId(56)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FRDocument CreateFRDocument();

        /// <summary>
        /// The DispId of this member is not known here, so none is given.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IRegion CreateRegion();

        /// <summary>
        /// The default of true for WriteMethodCalls is compiled into each C# call site that omits
        /// the argument.
        /// </summary>
        [DispId(81)]
        void StartLogging([In][MarshalAs(UnmanagedType.BStr)] string LogFileName, [In] bool WriteMethodCalls = true);

        [DispId(82)]
        void StopLogging();

        [DispId(94)]
        void LoadPredefinedProfile([In][MarshalAs(UnmanagedType.BStr)] string ProfileName);
    }
}
