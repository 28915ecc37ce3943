/*
 * Mirrors the Win32 COPYDATASTRUCT layout, with lpData marshaled as an ANSI string.
 */
using System;
using System.Runtime.InteropServices;

namespace RoadSectionDesign
{
    public struct CopyDataStruct
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    } 
}
