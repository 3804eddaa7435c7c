using System;
using System.Runtime.InteropServices;

namespace FREngine
{
	/// <summary>
	/// Embedded COM interop type: the GUID and DispIds identify the members of the engine's COM
	/// interface, so each value must stay exactly as it is.
	/// </summary>
	[Guid("12001031-0000-1056-976E-008048D53AE3"), TypeIdentifier]
	[ComImport]
	public interface IEngine
	{
		/// <summary>
		/// Only the members this program calls are declared; the DispId, not the position in this
		/// list, selects the member.
		/// </summary>
		[DispId(0x13)]
		[return: MarshalAs(UnmanagedType.Interface)]
		DocumentProcessingParams CreateDocumentProcessingParams();
		[DispId(0x22)]
		[return: MarshalAs(UnmanagedType.Interface)]
		PDFExportParams CreatePDFExportParams();
		[DispId(0x23)]
		[return: MarshalAs(UnmanagedType.Interface)]
		RTFExportParams CreateRTFExportParams();
		[DispId(0x25)]
		[return: MarshalAs(UnmanagedType.Interface)]
		XLExportParams CreateXLExportParams();
		[DispId(40)]
		[return: MarshalAs(UnmanagedType.Interface)]
		PPTExportParams CreatePPTExportParams();
		[DispId(0x38)]
		[return: MarshalAs(UnmanagedType.Interface)]
		FRDocument CreateFRDocument();
		/// <summary>
		/// By default, method calls are written to the log as well.
		/// </summary>
		[DispId(0x51)]
		void StartLogging([In, MarshalAs(UnmanagedType.BStr)] string LogFileName, [In] bool WriteMethodCalls = true);
		[DispId(0x52)]
		void StopLogging();
		[DispId(0x5e)]
		void LoadPredefinedProfile([In, MarshalAs(UnmanagedType.BStr)] string ProfileName);
	}
}
