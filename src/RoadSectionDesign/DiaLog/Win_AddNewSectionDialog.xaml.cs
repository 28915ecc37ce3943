/*
 * A WPF dialog where the user picks one of four road ranks, then edits a red line width and left
 * and right lane counts. The caller must fill RoadRankList before the window loads, because
 * loading attaches its first four entries to the rank buttons. Checking a button makes it the only
 * checked one, enables the inputs, and applies that rank's defaults through InitContent and
 * SetLaneNos. The width text box is bound to RedLineLength with a RedLineValidate rule, and its
 * errors are shown in the warning text. Confirm closes with a true DialogResult only when a rank
 * is selected and the width has no validation errors.
 */
using RoadSectionDesign.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace RoadSectionDesign.DiaLog
{
    public partial class Win_AddNewSectionDialog : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public List<ToggleButton> ToggleButtonList = new List<ToggleButton>();
        /// <summary>
        /// Shared items source for both lane combo boxes; it is replaced on every rank change.
        /// </summary>
        public int[] laneNos { get; set; }
        public List<RoadRankInfo> RoadRankList;
        public ToggleButton SelectedToggleButton { get; set; }
        public double redLineLength = 0;
        /// <summary>
        /// The setter raises PropertyChanged so that defaults assigned in code show up in the bound
        /// text box.
        /// </summary>
        public double RedLineLength
        {
            get
            {
                return redLineLength;
            }

            set
            {
                redLineLength = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RedLineLength"));
                }
            }
        }

        public Win_AddNewSectionDialog()
        {
            this.Style = Application.Current.Resources["WinStyle"] as Style;
            InitializeComponent();//初始化各控件
            // Inputs stay disabled until a rank button is checked.
            this.textBox_RedLineLength.IsEnabled = false;
            this.comboBox_LeftLaneNo.IsEnabled = false;
            this.comboBox_RightLaneNo.IsEnabled = false;

            Binding redLineLengthBinding = new Binding("RedLineLength");
            redLineLengthBinding.Source = this;
            // Validation runs on each keystroke, not only when focus leaves the box.
            redLineLengthBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            redLineLengthBinding.NotifyOnValidationError = true;
            redLineLengthBinding.ValidationRules.Add(new RedLineValidate());

            this.ToggleButtonList.Add(this.button_Expressway);
            this.ToggleButtonList.Add(this.button_ArterialRoad);
            this.ToggleButtonList.Add(this.button_SubArterialRoad);
            this.ToggleButtonList.Add(this.button_BranchRoad);

            this.textBox_RedLineLength.SetBinding(TextBox.TextProperty, redLineLengthBinding);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The list needs at least four entries, in button order, or indexing throws.
            this.button_Expressway.Tag = this.RoadRankList[0];
            this.button_ArterialRoad.Tag = this.RoadRankList[1];
            this.button_SubArterialRoad.Tag = this.RoadRankList[2];
            this.button_BranchRoad.Tag = this.RoadRankList[3];

        }

        private void button_RoadRankInfo_Checked(object sender, RoutedEventArgs e)
        {
            ToggleButton selectedToggleButton = sender as ToggleButton;
            // Selecting a button unchecks all the others, so the four behave as one exclusive
            // group.
            selectedToggleButton.IsChecked = true;
            this.SelectedToggleButton = selectedToggleButton;
            foreach (ToggleButton toggleButton in this.ToggleButtonList)
            {
                if (toggleButton != selectedToggleButton)
                {
                    toggleButton.IsChecked = false;
                }
            }
            this.textBox_RedLineLength.IsEnabled = true;
            this.comboBox_LeftLaneNo.IsEnabled = true;
            this.comboBox_RightLaneNo.IsEnabled = true;
            // Only the missing-selection message is cleared, so a width validation message stays
            // visible.
            if (this.textBlock_Warn.Text == "请选择一个道路类型!")
            {
                this.textBlock_Warn.Text = "";
            }

            RoadRankInfo roadRank = selectedToggleButton.Tag as RoadRankInfo;
            this.InitContent(roadRank);
        }

        private void textBox_RedLineLength_Error(object sender, ValidationErrorEventArgs e)
        {
            // The handler checks the remaining error count rather than the event's action, so the
            // warning is cleared only when no error is left.
            if (Validation.GetErrors(this.textBox_RedLineLength).Count > 0)
            {
                this.textBlock_Warn.Text = e.Error.ErrorContent as string;
            }
            else
            {
                this.textBlock_Warn.Text = "";
            }
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void button_Comfirm_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedToggleButton == null)
            {
                this.textBlock_Warn.Text = "请选择一个道路类型!";
                return;
            }
            //红线宽度不合法时不关闭，警告仍在显示
            if (Validation.GetErrors(this.textBox_RedLineLength).Count > 0)
            {
                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        public void InitContent(RoadRankInfo roadRank)
        {
            // A rank name matching none of the four leaves the width and lanes unchanged.
            if (roadRank.RoadRankName == "支路")
            {
                this.RedLineLength = 20;
                this.SetLaneNos(new int[] { 0, 1, 2 }, 1);
            }
            else if (roadRank.RoadRankName == "次干道")
            {
                this.RedLineLength = 40;
                this.SetLaneNos(new int[] { 0, 1, 2, 3 }, 2);
            }
            else if (roadRank.RoadRankName == "主干道")
            {
                this.RedLineLength = 50;
                this.SetLaneNos(new int[] { 0, 1, 2, 3, 4, 5 }, 3);
            }
            else if (roadRank.RoadRankName == "快速路")
            {
                this.RedLineLength = 60;
                this.SetLaneNos(new int[] { 0, 1, 2, 3, 4, 5, 6 }, 4);
            }
        }

        private void SetLaneNos(int[] lanes, int defaultPosition)
        {
            this.laneNos = lanes;
            // Each array runs from 0 upward, so a value equals its index. For the branch-road
            // rank, lanes {0,1,2} with position 1 select index 1, which shows 1 lane.
            int selectedIndex = this.laneNos[defaultPosition];
            this.comboBox_LeftLaneNo.ItemsSource = this.laneNos;
            this.comboBox_LeftLaneNo.SelectedIndex = selectedIndex;
            this.comboBox_RightLaneNo.ItemsSource = this.laneNos;
            this.comboBox_RightLaneNo.SelectedIndex = selectedIndex;
        }
    }
}
