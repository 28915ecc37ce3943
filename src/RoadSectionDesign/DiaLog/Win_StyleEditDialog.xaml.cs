/*
 * Dialog for choosing the drawing style, sky style and base fill colour of the main window's
 * section drawing, applying each change live. The constructor clones the current StylePara as a
 * backup, builds clickable thumbnail tiles from two image folders and highlights the tiles that
 * match the current indices. Clicking a tile or picking a colour writes straight into
 * mainWindow.StylePara and calls ReDrawStyle, which redraws element drawers, side views, sky and
 * base colour. Confirm keeps the changes; Cancel puts the backup back and redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ForeCustomWPFColorPicker;
using RoadSectionDesign.Helper;
using RoadSectionDesign.Model;
using System.Windows.Media;
using System.Windows.Ink;

namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Win_StyleEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class Win_StyleEditDialog : Window
    {
        /// <summary>
        /// Every handler reads and writes style state through this window, so it is assigned before
        /// InitializeComponent and InitData run.
        /// </summary>
        public MainWindow mainWindow;
        public Win_StyleEditDialog(MainWindow mW)
        {
            mainWindow = mW;
            InitializeComponent();
            // The backup is taken before any tile can change StylePara; Cancel assigns it back as
            // the whole style object.
            this.BackUpStylePara = mainWindow.StylePara.Clone() as GeneralStyleParameter;
            InitData();
            // Tiles exist only after InitData has run, so highlighting has to come second.
            StyleChangeHandler();

        }

        /// <summary>
        /// 样式参数的备份数据
        /// </summary>
        public GeneralStyleParameter BackUpStylePara { get; set; }
        /// <summary>
        /// Builds one bordered tile per thumbnail, ordered by the number in its file name, and
        /// wires click and hover handlers. Each tile's Tag holds that number as its style index.
        /// </summary>
        private void InitData()
        {
            //将文件夹中的图片添加进去
            ImageSeeker imageSeeker = new ImageSeeker();
            //先读取底部选择的图形
            List<Image> imageList = imageSeeker.GetImagesByFolderName("Images/UI/StyleSketchMap");
            //读取天空选择的图形
            List<Image> imageListSky = imageSeeker.GetImagesByFolderName("Images/Sky/Sketch");
            // The picker's routed ColorChangeEvent is handled at window level, while the picker
            // itself is shrunk to zero size below.
            this.AddHandler(ColorPickerControlView.ColorChangeEvent, new RoutedEventHandler(ColorChangeEventHandler));
            colorPickerControlView1.Height = 0;
            colorPickerControlView1.Width=0;
            // For each index i the inner loop looks for the image whose source ends in /i.png, so
            // tiles come out in numeric order. E.g. with three images named 0.png, 1.png and
            // 5.png, only 0 and 1 get tiles, since i stops at 2.
            for (int i = 0; i < imageList.Count; i++)
            {
                foreach (Image im in imageList)
                {
                    if (im.Source.ToString().EndsWith("/" + i + ".png"))
                    {
                        Border bd = new Border();
                        bd.Margin = new Thickness(0, 3, 0, 3);
                        im.Margin = new Thickness(5, 0, 5, 0);
                        bd.Child = im;
                        bd.Tag = i;
                        bd.BorderBrush = new SolidColorBrush(Colors.Silver);
                        bd.BorderThickness = new Thickness(1);
                        stackPanel_BasicStyle.Children.Add(bd);
                        bd.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(bd_MouseLeftButtonDown);
                        bd.MouseEnter += new MouseEventHandler(bd_MouseEnter);
                        bd.MouseLeave += new MouseEventHandler(bd_MouseLeave);
                       
     

                        
                    }
                }
            }
            for (int i = 0; i < imageListSky.Count; i++)
            {
                foreach (Image im in imageListSky)
                {
                    // Sky images are matched by the part of the name before the first dot, so any
                    // extension works; e.g. 2.jpg gets Tag 2.
                    string imageName = im.Source.ToString().Split('/').Last();
                    string strindex = imageName.Split('.').First();
                    if (strindex == i.ToString())
                    {
                        Border bd = new Border();
                        bd.Margin = new Thickness(0, 3, 0, 3);
                        im.Margin = new Thickness(5, 0, 5, 0);
                        bd.Child = im;
                        bd.Tag = i;
                        bd.BorderBrush = new SolidColorBrush(Colors.Silver);
                        bd.BorderThickness = new Thickness(1);
                        stackPanel_SkyStyle.Children.Add(bd);


                        bd.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(bd_MouseLeftButtonDown);
                        bd.MouseEnter += new MouseEventHandler(bd_MouseEnter);
                        bd.MouseLeave += new MouseEventHandler(bd_MouseLeave);
                    }
                }
            }  colorPickerControlView1.CurrentColor = RoadSectionDesign.Helper.ColorManager.GetColor(this.mainWindow.StylePara.CurrentSurfaceStyle.FillStyle.FillColor);
        }

        void bd_MouseLeave(object sender, MouseEventArgs e)
        {
            Border bd = sender as Border;
            bd.Effect = null;
        }

        void bd_MouseEnter(object sender, MouseEventArgs e)
        {
            Border bd = sender as Border;
            // Hovering shows the DropShadow1 effect from application resources, and mouse leave
            // clears it.
            bd.Effect = Application.Current.Resources["DropShadow1"] as System.Windows.Media.Effects.Effect;
        }

        public void ColorChangeEventHandler(Object o, RoutedEventArgs e)
        {
            // The picked colour is converted by ColorManager.GetByte and stored in the current
            // surface fill, then everything is redrawn.
            mainWindow.StylePara.CurrentSurfaceStyle.FillStyle.FillColor = ColorManager.GetByte(this.colorPickerControlView1.CurrentColor.Color);
            this.ReDrawStyle();
        }

        private void bd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border bd = sender as Border;

            // The tile's parent panel tells basic style from sky style, and only that panel's
            // tiles are reset to the plain silver border.
            if (bd.Parent == this.stackPanel_BasicStyle)
            {
                foreach (object obj in this.stackPanel_BasicStyle.Children)
                {
                    if (obj is Border)
                    {
                        Border tile = obj as Border;
                        tile.BorderBrush = new SolidColorBrush(Colors.Silver);
                        tile.BorderThickness = new Thickness(1);
                    }
                }
                // The label is set from the old index here; StyleChangeHandler below overwrites it
                // with the name of the newly chosen style.
                this.label_Describe.Content = GetStyleName(mainWindow.StylePara.DrawStyleIndex);
                mainWindow.StylePara.DrawStyleIndex = System.Convert.ToInt32(bd.Tag);


            }

            if (bd.Parent == this.stackPanel_SkyStyle)
            {
                foreach (object obj in this.stackPanel_SkyStyle.Children)
                {
                    if (obj is Border)
                    {
                        Border tile = obj as Border;
                        tile.BorderBrush = new SolidColorBrush(Colors.Silver);
                        tile.BorderThickness = new Thickness(1);
                    }
                }
                mainWindow.StylePara.SkyStyleIndex = System.Convert.ToInt32(bd.Tag);
            }
           
            if (mainWindow != null)
                this.ReDrawStyle();

            // Highlighting runs after the reset above, so only the selected tile keeps the dark
            // border.
            StyleChangeHandler();
            // After each tile pick, the canvas selection is cleared and its dialog panel and
            // element detail editor are removed.
            mainWindow.sectionDrawingCanvas1.SetUnSelected();
            mainWindow.sectionDrawingCanvas1.Children.Remove(mainWindow.sectionDrawingCanvas1.dialogPanelGrid);
            mainWindow.sectionDrawingCanvas1.Children.Remove(mainWindow.sectionDrawingCanvas1.uc_ElementDetailEditor);
        }

        public void StyleChangeHandler()
        {
            // Only tiles that match a current index are marked, with a dark 1.5 border; other
            // tiles are not reset here, since callers do that first.
            foreach (object obj in this.stackPanel_BasicStyle.Children)
            {
                if (obj is Border)
                {
                    Border tile = obj as Border;
                    if (System.Convert.ToInt32(tile.Tag) == mainWindow.StylePara.DrawStyleIndex)
                    {
                        tile.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 80, 80, 80));
                        tile.BorderThickness = new Thickness(1.5);
                        this.label_Describe.Content = GetStyleName(mainWindow.StylePara.DrawStyleIndex);
                    }
                }
            }

            foreach (object obj in this.stackPanel_SkyStyle.Children)
            {
                if (obj is Border)
                {
                    Border tile = obj as Border;
                    if (System.Convert.ToInt32(tile.Tag) == mainWindow.StylePara.SkyStyleIndex)
                    {
                        tile.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 80, 80, 80));
                        tile.BorderThickness = new Thickness(1.5);
                    }
                }
            }
            // Also syncs the picker to the stored fill colour.
            colorPickerControlView1.CurrentColor = RoadSectionDesign.Helper.ColorManager.GetColor(this.mainWindow.StylePara.CurrentSurfaceStyle.FillStyle.FillColor);

        }

        public string GetStyleName(int index)
        {
            // Only indices 0 and 1 have names; any other index gets the unknown-style label.
            if (index == 0) return "风格一：实景";
            else if (index == 1) return "风格二：简绘";
            else return "未知风格";
        }

        private void button_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Changes are already in StylePara, so confirming only reapplies the base colour.
            mainWindow.SetBaseColor();
            this.Close();
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The backup replaces the edited style before redrawing, which undoes both tile and
            // colour picks.
            mainWindow.StylePara = this.BackUpStylePara;
            this.ReDrawStyle(); this.Close();
        }

        public void ReDrawStyle()
        {
            try
            {
                // Element drawers are redrawn only when EleDrawerList is non-empty. Each
                // UC_ElementDrawer child gets the current DrawStyleIndex before Draw, and then the
                // side views are drawn.
                if (mainWindow.sectionDrawingCanvas1.EleDrawerList.Count > 0)
                {
                    foreach (Object obj in mainWindow.sectionDrawingCanvas1.Children)
                    {
                        if (obj is  UserControls.UC_ElementDrawer)
                        {
                            UserControls.UC_ElementDrawer drawer = obj as UserControls.UC_ElementDrawer;
                            drawer.StyleIndex = mainWindow.StylePara.DrawStyleIndex;
                            drawer.Draw();
                        }
                      
                    }
                      mainWindow.sectionDrawingCanvas1.DrawSidesView();
                }


                // The sky is updated only if a tile with the current SkyStyleIndex exists.
                foreach (object obj in this.stackPanel_SkyStyle.Children)
                {
                    if (obj is Border)
                    {
                        Border tile = obj as Border;
                        if (System.Convert.ToInt32(tile.Tag) == mainWindow.StylePara.SkyStyleIndex)
                        {
                            mainWindow.UpdateSkyStyle(System.Convert.ToInt32(tile.Tag));
                        }
                    }
                }

                mainWindow.SetBaseColor();
          
            }
            catch
            {
                // Any failure during the redraw is reduced to a generic try-again message.
                MessageBox.Show("加载错误，请稍后再试");

            }
        }

        private void border_BaseColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void border_BaseColor_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the base-colour border checks the zero-sized picker's ColorButton.
            colorPickerControlView1.ColorButton.IsChecked = true;
        }




    }
}
