/*
 * Delivers a string to the main window of each process with a given name by packing it into a
 * WM_COPYDATA message, sending one message per window.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Windows;

namespace RoadSectionDesign
{
    public class MessageHelper
    {
        public const int WM_COPYDATA = 0x004A;
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage
        (IntPtr hWnd, // handle to destination window
        int Msg, // message
        int wParam, // first message parameter
        ref CopyDataStruct lParam // second message parameter
        );

        /// <summary>
        /// 发送目标程序进程 及消息
        /// </summary>
        /// <param name="processName">目标进程名称</param>
        /// <param name="strMsg">消息内容</param>
        public static void SendMessageByProcess(string processName,string strMsg)
        {            
            //获取目标进程
            Process[] process = Process.GetProcessesByName(processName);
            foreach (Process item in process)
            {
                //获取目标窗体句柄
                IntPtr ptrWnd = item.MainWindowHandle;
                // Processes whose MainWindowHandle is zero have no main window and are skipped.
                if (ptrWnd != IntPtr.Zero)
                {
                    CopyDataStruct cds;
                    cds.dwData = IntPtr.Zero;
                    cds.lpData = strMsg;
                    // The byte count uses the system default code page plus one for a terminating
                    // zero, so an 8-character ASCII path gives 9.
                    cds.cbData = Encoding.Default.GetBytes(strMsg).Length + 1;
                    // SendMessage waits until the target window has handled the message, so the
                    // caller blocks on each window in turn.
                    SendMessage(ptrWnd, WM_COPYDATA, 0, ref cds);
                }
            }
        }   
    }
}
