using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// This is a COM type. Only the members declared here can be called, and each DispId
    /// must match the engine's dispatch IDs.
    /// </summary>
    [ComImport]
    [Guid("1200104C-0000-1056-976E-008048D53AE3")]
    public interface IImage
    {
        [DispId(2)]
        int Width { get; }

        [DispId(3)]
        int Height { get; }

        [DispId(4)]
        int XResolution { get; }

        [DispId(5)]
        int YResolution { get; }

        /// <summary>
        /// Modification and ExtendedParams are optional, so callers can pass null or leave them
        /// out.
        /// </summary>
        [DispId(7)]
        void WriteToFile([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] ImageFileFormatEnum Format, [In][Optional][DefaultParameterValue(null)][MarshalAs(UnmanagedType.Interface)] IImageModification Modification, [In][Optional][MarshalAs(UnmanagedType.IUnknown)] object ExtendedParams);
    }
}
