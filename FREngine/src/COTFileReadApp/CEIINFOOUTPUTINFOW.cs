/*
 * Sequential, Unicode-marshalled struct that the CallBack delegate receives by reference. Its two
 * strings travel as wide-character pointers, and the field order must stay as the native layout
 * expects.
 */
using System;
using System.Runtime.InteropServices;

namespace COTFileReadApp
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CEIINFOOUTPUTINFOW
    {
        public UInt32 cbSizse;
        public IntPtr hWnd;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszFileName;
        public UInt16 wLangId;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszLogPath;
        public SYSTEMTIME tm;
        public UInt32 dwFlags;
    }
}
