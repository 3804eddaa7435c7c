/*
 * Registration record whose lpfn field carries the CallBack delegate to native code as a function
 * pointer, with lParam alongside.
 */
using System;
using System.Runtime.InteropServices;

namespace COTFileReadApp
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CEIINFOREGISTERMODULEINFO
    {
        public UInt32 cbSizse;
        public IntPtr hModule;
        public CallBack lpfn;
        public IntPtr lParam;
    }

    public delegate int CallBack(ref CEIINFOOUTPUTINFOW lpInfo, IntPtr lParam);
}
