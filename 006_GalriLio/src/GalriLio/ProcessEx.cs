/*
 * Lets this program pass a serialized object to the main window of another running process.
 * PlayHelpVideo looks up the process by executable name in a Toolhelp snapshot. It turns that
 * process id into a visible, unowned top-level window with EnumWindows. SendData then serializes
 * the payload with BinaryFormatter, copies it into a named memory-mapped file and sends a window
 * message whose lParam is the byte count. The receiver has to open the mapping by the same name
 * while it handles that message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using System.IO.MemoryMappedFiles;
using System.IO;

namespace GalriLio
{
    public static class ProcessEx
    {
        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
       
        public const uint GW_OWNER = 4;
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern Int32 GetWindowThreadProcessId(IntPtr hWnd, out IntPtr lpdwProcessId);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetWindow(IntPtr hWnd, UInt32 uCmd);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool IsWindowVisible(IntPtr hWnd);


        //Kernel32.DLL
        [DllImport("KERNEL32.DLL ", EntryPoint = "CreateToolhelp32Snapshot")]
        public static extern IntPtr CreateToolhelp32Snapshot(uint flags, uint processid);
        [DllImport("KERNEL32.DLL ", EntryPoint = "Process32First")]
        public static extern int Process32First(IntPtr handle, ref ProcessEntry32 pe);
        [DllImport("KERNEL32.DLL ", EntryPoint = "Process32Next")]
        public static extern int Process32Next(IntPtr handle, ref ProcessEntry32 pe);

        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
       

        public static void SendData(IntPtr hwnd,object graph, string name, int msg)
        {
            // Serialization goes to a memory buffer first so that its exact length is known before
            // the mapping is sized.
            MemoryStream serial = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(serial, graph);
            if (serial.Length == 0)
            {
                return;
            }
            // CreateNew throws if a mapping with this name already exists, so a second send under
            // the same name fails while the first is still open.
            using (MemoryMappedFile mmf = MemoryMappedFile.CreateNew(name, serial.Length))
            {
                if (mmf != null)
                {
                    //在内存中创建连接到内存映射文件的文件流。
                    using (MemoryMappedViewStream stream = mmf.CreateViewStream())
                    {
                        if (stream != null)
                        {
                            //将数据写入流域
                            serial.WriteTo(stream);
                            // SendMessage waits until the target window has processed the message,
                            // which keeps the mapping alive while the receiver reads it; the
                            // mapping is disposed when the using blocks end.
                            SendMessage(hwnd, msg, 0, (int)serial.Length);
                        }
                    }
                }
            }
            serial.Dispose();
        }


        public static IntPtr GetHandleByProcessName(string ProcessName)
        {
            //Struct32对象
            ProcessEntry32 proc;
            //创建系统中所有进程的快照
            IntPtr handle = CreateToolhelp32Snapshot(2, 0);
            IntPtr hwnd = IntPtr.Zero;
            List<ProcessEntry32> tempproc = new List<ProcessEntry32>();
            // A failed snapshot leaves hwnd as IntPtr.Zero, which is also the result when no
            // process matches.
            if ((int)handle > 0)
            {
                //初始化对象
                proc = new ProcessEntry32();
                // Process32First requires dwSize to be set to the structure size before the first
                // call.
                proc.dwSize = (uint)Marshal.SizeOf(proc);
                //初始化进程第一个入口的信息
                int result = Process32First(handle, ref proc);
                while (result == 1)
                {
                    IntPtr intptr = Marshal.AllocHGlobal((int)proc.dwSize);
                    Marshal.StructureToPtr(proc, intptr, true);
                    // Each entry is copied through an unmanaged buffer into a separate struct
                    // before it is compared.
                    ProcessEntry32 pInfo = (ProcessEntry32)Marshal.PtrToStructure(intptr, typeof(ProcessEntry32));
                    Marshal.FreeHGlobal(intptr);
                    tempproc.Add(pInfo);
                    //拷贝快照的下一个进程的信息
                    if (pInfo.szExeFile == ProcessName)
                    {
                        result = 2;
                        hwnd = GetPtrByProcessId(pInfo.th32ProcessID);
                        break;
                    }
                    else
                    {
                        result = Process32Next(handle, ref proc);
                    }
                }
            }
            return hwnd;
        }

        static IntPtr GetPtrByProcessId(uint Id)
        {
            IntPtr ptr = IntPtr.Zero;
            // The process id reaches the callback as its lParam.
            IntPtr ptr1 = new IntPtr(Id);
            EnumWindows(delegate (IntPtr hWnd, IntPtr lParam)
            {
                IntPtr lpdwProcessId;
                GetWindowThreadProcessId(hWnd, out lpdwProcessId);
                // The first window that belongs to the process, is visible and has no owner is
                // taken; returning false stops EnumWindows, and ptr stays IntPtr.Zero if no window
                // qualifies.
                if (lpdwProcessId == lParam && IsWindowVisible(hWnd) && GetWindow(hWnd, GW_OWNER) == IntPtr.Zero)
                {
                    ptr = hWnd;
                    return false;
                }
                return true;
            }, ptr1);
            return ptr;
        }

        public static void PlayHelpVideo(string HelpName)
        {
            //根据进程名称获取窗口句柄
            IntPtr mainWindowHandle =GetHandleByProcessName("HelpVideo");
            // If the helper process or its window is not found, the request is dropped without an
            // error.
            if (mainWindowHandle != IntPtr.Zero)
            {
                //只需向视频帮助窗口发送指令即可
                SendData(mainWindowHandle, HelpName, "HelpParameter", 1026);
            }
        }
    }
}
