/*
 * Test window that shows the first element image from the global list, swaps in a fixed packaged
 * icon on one button, and toggles the opacity of two elements named a1 and a2 on another.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;

namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Interaction logic for WinTest.xaml
    /// </summary>
    public partial class WinTest : Window
    {
        /// <summary>
        /// Starts true, so the first click on button3 takes the first branch.
        /// </summary>
        bool bindFlag = true;

        public WinTest()
        {
            // Indexes entry 0, so construction throws if GlobalValue.EleImgListObj.EleImageList is
            // empty.
            EleImage image = GlobalValue.EleImgListObj.EleImageList[0];

            InitializeComponent();
            // ImagePath may be relative or absolute; RelativeOrAbsolute accepts both forms.
            this.image1.Source = new BitmapImage(new Uri(image.ImagePath, UriKind.RelativeOrAbsolute));
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            ImageSeeker imgSeeker = new ImageSeeker();
              this.image1.Source = new BitmapImage(new Uri("pack://application:,,,/images/uI/add.png", UriKind.RelativeOrAbsolute));

        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {


        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {

            // Flips between two states on each click: true gives a1 = 1, a2 = 0; false gives a1 =
            // 0.5, a2 = 1.
            if (bindFlag)
            {
                a1.Opacity = 1;
                a2.Opacity = 0;
                bindFlag = false;
            }
            else
            {
                a1.Opacity = .5;
                a2.Opacity = 1;
                bindFlag = true;
            }
            
        }
    }
}
