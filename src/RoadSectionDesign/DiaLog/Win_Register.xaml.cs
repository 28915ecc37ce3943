/*
 * Registration dialog. It shows the machine code produced by SoftWareRegister, lets the user
 * browse for a key file, and builds a register file from that path. Afterwards GetRegistedState
 * decides the outcome: on success the whole application shuts down, otherwise a message asks for
 * the correct activation file. On load it shows either the trial count or a not-activated notice,
 * depending on GlobalValue.RegState.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


using System.Windows.Interop;




using CustomerCode.PublicClass;
using RoadSectionDesign.Helper;
namespace RoadSectionDesign.DiaLog
{
    /// <summary>
    /// Interaction logic for Win_Register.xaml
    /// </summary>
    public partial class Win_Register : Window
    {
        /// <summary>
        /// One SoftWareRegister instance serves the machine code, the register step and the trial
        /// info for the dialog's whole lifetime.
        /// </summary>
        SoftWareRegister softReg = new SoftWareRegister();
        public Win_Register()
        {
            InitializeComponent();
            this.Style = Application.Current.Resources["WinStyle"] as Style;
            textBox_MachineCode.Text = softReg.CreateMachineCode();
        }

        #region event
        private void button_SelectKey_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = "选择文件";
            openFileDialog.Filter = "所有文件|*.*";
            openFileDialog.Title = "选择私钥";
            openFileDialog.FileName = string.Empty;
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                // Only the chosen path is stored; it is used when Register is pressed.
                string answer = openFileDialog.FileName;
                this.textBox_KeyAddress.Text = answer;
            }

        }

        private void button_Register_Click(object sender, RoutedEventArgs e)
        {
            // An empty path makes the button do nothing, and no message is shown.
            if (this.textBox_KeyAddress.Text != "")
            {
                softReg.CreateRegisterFile(this.textBox_KeyAddress.Text);
                if (softReg.GetRegistedState() == PublicDefaultValue.RegisterSate)
                {
                    MessageBox.Show("注册成功");
                    // After success Shutdown ends the whole application, not just this dialog.
                    Application.Current.Shutdown();
                }
                else
                    MessageBox.Show("注册失败，请选择正确的激活文件");
            }
        }
        #endregion


        /// <summary>
        /// 加载窗口的初始状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Called before GlobalValue.RegState and Count_int are read below.
            softReg.GetTrailInfo();
            if (GlobalValue.RegState == PublicDefaultValue.TrialUseing || GlobalValue.RegState == PublicDefaultValue.TrialFirstUse)
            {
                // For first-use and in-use trial states, the count is appended to the label's
                // existing text. The two state pairs don't overlap, so at most one branch changes
                // the label.
                this.textBlock_Count.Text += softReg.Count_int;
            }
            if (GlobalValue.RegState == PublicDefaultValue.TrialOutUse || GlobalValue.RegState == PublicDefaultValue.TrialExcepation)
                this.textBlock_Count.Text = "产品未激活";


        }





    }
}
