/*
 * Small progress window that advances its bar by one on each timer tick. When the bar reaches its
 * maximum, it stops the timer and closes itself. Callers can react to completion through the bar's
 * ValueChanged event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using RoadSectionDesign.Helper;
namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Win_Progress.xaml 的交互逻辑
    /// </summary>
    public partial class Win_Progress : Window
    {
        private TimeHelper timeHelper=new TimeHelper();
        public Win_Progress(Window ownerWindows)
        {
            // The shared WinStyle resource is applied before InitializeComponent, in both
            // constructors.
            this.Style = Application.Current.Resources["WinStyle"] as Style;
            InitializeComponent();
            this.OwnerWindows = ownerWindows;
            // Setting Owner ties this window to the caller's window.
            this.Owner = OwnerWindows;
        }

        public Win_Progress()
        {
            this.Style = Application.Current.Resources["WinStyle"] as Style;
            InitializeComponent();
        }

 

        /// <summary>
        /// 进度窗口的父窗口
        /// </summary>
        public Window OwnerWindows { get; set; }

        public void StartProgress(int interval)
        {
            // The interval and the tick handler are handed to TimeHelper, whose timer is the one
            // stopped in timer_Tick.
            timeHelper.UsingTimer(interval, this.timer_Tick);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            this.progressBar.Value++;
            // The check relies on stepping by one from the current value, so the bar lands exactly
            // on Maximum.
            if (this.progressBar.Value == this.progressBar.Maximum)
            {
                timeHelper.timer.Stop();
                this.Close();
            }
        }
    }
}
