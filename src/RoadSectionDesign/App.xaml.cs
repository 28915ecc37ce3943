/*
 * Starts the program from a custom Main that reads one file path from the command line, checks
 * whether that file is held open elsewhere, and sends the path to every running process with this
 * executable's name. The App is created and run only when the check does not report the file as in
 * use. The two handlers serve the window chrome: one closes the window that owns a button, and the
 * other drags a window while the left mouse button is held.
 */
using System;
using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;

namespace RoadSectionDesign
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        [STAThread]
        public static void Main()
        {

            string[] commanlineArgs = Environment.GetCommandLineArgs();
            string projectdesignfilepath = "";
            bool isFileUsed = false;
            // GetCommandLineArgs puts the executable at index 0, so a length of 2 means exactly
            // one argument; any other count leaves the path empty.
            if (commanlineArgs.GetLength(0) == 2)
            {
                // Splitting on backslashes and putting a backslash back before every piece after
                // the first rebuilds the argument unchanged.
                string[] dirFiles = commanlineArgs[1].Split('\\');
                for(int i=0;i<dirFiles.Count();i++)
                {
                    if (i != 0)
                        dirFiles[i] = "\\" + dirFiles[i];
                    projectdesignfilepath += dirFiles[i];
                }
            }
            if (projectdesignfilepath != "")
            {
                try
                {
                    // Moving the file onto its own path changes nothing when it succeeds; an
                    // IOException other than not-found is read as the file being open elsewhere.
                    File.Move(projectdesignfilepath, projectdesignfilepath);//这个是关键
                }
                catch (IOException ex)
                {
                    // 文件不存在时不算被占用，照常启动
                    if (!(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException))
                        isFileUsed = true;
                }
                catch
                {
                    // 无权限等其它错误也不算被占用，照常启动，由主窗口提示无法打开
                }
            }
            string targetProcess = Process.GetCurrentProcess().ProcessName;
            // The path is sent before the check result is used, so running instances receive it
            // even when this one then exits.
            MessageHelper.SendMessageByProcess(targetProcess, projectdesignfilepath);//与一个已经打开程序通信
            if (isFileUsed != true)
            {
                App app = new App();
                app.InitializeComponent();
                app.Run();
            }
        }
        public void PART_CloseButton_Click(object sender, EventArgs e)
        {
            var button = sender as Button;
            var window = Window.GetWindow(button);
            window.Close();
        }
        private void Chrome_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var border = sender as Border;
            var window = Window.GetWindow(border);
            // DragMove must be called while the left button is down.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                window.DragMove();
            }
        }
    }
}
