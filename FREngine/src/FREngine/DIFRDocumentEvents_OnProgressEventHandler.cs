using System.Runtime.InteropServices;

namespace FREngine
{
    /// <summary>
    /// Used for notifying the document processing progress
    /// </summary>
    public delegate void DIFRDocumentEvents_OnProgressEventHandler([In, MarshalAs(UnmanagedType.Interface)] FRDocument Sender, [In] int Percentage, [In, Out] ref bool Cancel);
}
