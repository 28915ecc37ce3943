/*
 * Each up or down click parses the text box, adds plus or minus Frequency (1 unless changed) and
 * writes the sum back as invariant-culture text.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace RoadSectionDesign.UserControls.Ui
{
    /// <summary>
    /// 数值编辑器：文本框加上下按钮，数值由宿主绑定到textBox_Num.Text
    /// </summary>
    public partial class UC_NumEditor : UserControl
    {
        public UC_NumEditor()
        {
            InitializeComponent();
            Frequency = 1;
        }

        /// <summary>
        /// 上下按钮每次增减的步长
        /// </summary>
        public double Frequency { get; set; }

        private void button_Up_Click(object sender, RoutedEventArgs e)
        {
            AddValue(Frequency);
        }

        private void button_Down_Click(object sender, RoutedEventArgs e)
        {
            AddValue(-Frequency);
        }

        /// <summary>
        /// 文本不是数字时按0计算；与绑定一样按固定区域格式读写
        /// </summary>
        private void AddValue(double step)
        {
            double value;
            // A failed parse leaves value at 0, so one up click on "abc" writes "1".
            double.TryParse(textBox_Num.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            // Invariant output uses a dot separator: 2.5 plus 1 writes "3.5".
            textBox_Num.Text = (value + step).ToString(CultureInfo.InvariantCulture);
        }
    }
}
