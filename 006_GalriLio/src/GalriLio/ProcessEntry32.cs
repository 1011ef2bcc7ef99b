/*
 * Mirrors the Toolhelp32 process record field for field, in sequential layout.
 */
using System.Runtime.InteropServices;

namespace GalriLio
{
    /// <summary>
    /// PROCESSENTRY32 of the Toolhelp32 API (Process32First/Process32Next in ProcessEx).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ProcessEntry32
    {
        /// <summary>
        /// Toolhelp32 requires dwSize to hold the marshalled size of this struct before the first
        /// enumeration call.
        /// </summary>
        public uint dwSize;
        public uint cntUsage;
        public uint th32ProcessID;
        public System.IntPtr th32DefaultHeapID;
        public uint th32ModuleID;
        public uint cntThreads;
        public uint th32ParentProcessID;
        public int pcPriClassBase;
        public uint dwFlags;
        /// <summary>
        /// An inline 260-character ANSI buffer that counts toward that size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szExeFile;
    }
}
