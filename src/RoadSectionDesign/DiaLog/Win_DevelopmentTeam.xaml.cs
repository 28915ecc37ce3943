/*
 * Window styled from the application resource WinStyle, whose hyperlink click and image left-press
 * handlers each start a process for a fixed web address.
 */
using RoadSectionDesign.DiaLog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Win_DevelopmentTeam.xaml 的交互逻辑
    /// </summary>
    public partial class Win_DevelopmentTeam : Window
    {
        public Win_DevelopmentTeam()
        {
            InitializeComponent();
            // Style comes from application resources.
            this.Style = (Style)Application.Current.Resources["WinStyle"];
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start returns once the process is launched; the window does not wait for it.
            System.Diagnostics.Process.Start("http://www.vendor-site.example/");
        }

        private void image2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://shang.qq.com/wpa/qunwpa?idkey=YOUR_GROUP_IDKEY");
        }

    }
}
