/*
 * Runs the main window of a road cross-section editor. At start-up it reads section data from a
 * local database, builds a RoadSection and hands it to the drawing canvas. Toolbar buttons, popups
 * and keyboard shortcuts are routed to that canvas and its insert-item manager. Files are written
 * and read with BinaryFormatter through a SerializeRoadSection_Ver2100 snapshot, and every canvas
 * redraw sets IsChanged, so closing, new and save can ask before work is lost. A worker thread and
 * a USB watcher check a dongle and the registration state, and pass license and logo changes onto
 * the UI thread through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using RoadSectionDesign.Model;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Controls;
using RoadSectionDesign.Helper;
using RoadSectionDesign.DiaLog;
using RoadSectionDesign.UserControls;
using System.Runtime.InteropServices;

using System.Threading;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Management;
using System.Windows.Threading;

namespace RoadSectionDesign
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Called once from the constructor, with fixed arguments and no item pointers.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(
        uint wEventId,
        uint uFlags,
        IntPtr dwItem1,
        IntPtr dwItem2
        );
        /// <summary>
        /// Used by WndProc to bring this window back when another process asks for the file that is
        /// already open here.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// Database wrapper opened on the Cross.dll file in the application folder; Window_Loaded
        /// reads the section parameters, element images and road ranks from it.
        /// </summary>
        CrossSoluDb DbCross;
        private SectionDBSource SDbSource;
        /// <summary>
        /// Road ranks loaded at start-up; the new-section dialog lists them, and CreateATyicalRoad
        /// takes the entry at index 2, so that method needs at least three entries.
        /// </summary>
        public List<RoadRankInfo> RoadRankList;
        /// <summary>
        /// Parameters of the current section, replaced by AddNew, CreateATyicalRoad and
        /// Deserialize; BindRoadInputPara must run after each replacement so the text boxes bind to
        /// the new instance.
        /// </summary>
        public RoadInputPara roadInputPara;
        public RoadSection roadSection;
        /// <summary>
        /// Holds one message at index 0. Several methods show it when no section exists, and AddNew
        /// compares the error text against it to decide whether to clear it.
        /// </summary>
        List<string> warnStr;
        private GeneralStyleParameter stylePara;
        /// <summary>
        /// The setter pushes the same instance to the canvas, so assigning here (as Deserialize
        /// does) keeps window and canvas on one style object.
        /// </summary>
        public GeneralStyleParameter StylePara
        {
            get
            {
                return stylePara;
            }
            set
            {
                stylePara = value;
                sectionDrawingCanvas1.StylePara = value;
            }
        }
        /// <summary>
        /// Computed fresh on every read from the current screen width and section width; see
        /// GetProperScale.
        /// </summary>
        public double ProperScale
        {
            get
            {
                return GetProperScale();
            }
        }

        public event RoadSectionDesign.UserControls.myDelegate OnSavePathChanged;
        private string savePath;
        /// <summary>
        /// Every assignment raises OnSavePathChanged, which Window_Loaded wires to the title
        /// update, so setting the path is enough to refresh the window title.
        /// </summary>
        public string SavePath
        {
            get
            {
                return savePath;
            }
            set
            {
                savePath = value;
                if(OnSavePathChanged != null)
                    OnSavePathChanged(); 
            }
        }
        /// <summary>
        /// True when SavePath names a file that Save may overwrite without asking; false makes Save
        /// show a file dialog first.
        /// </summary>
        public bool IsSaved;
        private DimListSerializer dimSerializer;  //DimensionPanel类的序列化处理器
        /// <summary>
        /// Shared by Serialize and Deserialize: each one closes the previous stream before opening
        /// a new one, and the stream stays open after writing until the next such call.
        /// </summary>
        private Stream fStream; //文件流
        /// <summary>
        /// Recomputed on every read from the canvas selection, so a key handler that reads it
        /// several times gets the state as it stands at each read. Checks go in order: a selected
        /// element drawer, then selected insert items, then a selected dimension. The first match
        /// wins, so an element selection hides any selected dimension.
        /// </summary>
        public EditState EditState
        {
            get 
            {
                #region 原来的
                // True while the element detail editor is a child of the canvas; it separates
                // detail editing from plain element editing.
                bool isDetailEditorShown = sectionDrawingCanvas1.Children.Contains(sectionDrawingCanvas1.uc_ElementDetailEditor);
                bool isDimSelected=false;
                foreach (var item in sectionDrawingCanvas1.DimList)
                {
                    if (item.IsSelected == true)
                        isDimSelected = true;
                }

                //判断当前断面控件是被选中，以便进入各类的编辑状态
                if (sectionDrawingCanvas1.SelectedELeDrawer != null)
                {
                    if (isDetailEditorShown)
                        return EditState.DetailEdit;
                    else
                        return EditState.ElementEdit;
                }
                else if (sectionDrawingCanvas1.InsertItemManager.SelectedItems.Count > 0)
                {
                    // A text box insert item counts as text editing only while it is hit-test
                    // visible; otherwise it is moved like any other item.
                    ContentControl item = sectionDrawingCanvas1.InsertItemManager.LastSelectedItem;
                    if (item.Content is TextBox)
                    {
                        TextBox tb = item.Content as TextBox;
                        if (!tb.IsHitTestVisible)
                            return EditState.ItemEdit;
                        else
                            return EditState.TextEdit;
                    }
                    else
                        return EditState.ItemEdit;
                }
                else if (isDimSelected)
                { return EditState.DimEdit; }


                else
                    return EditState.None;
                #endregion
             }
        }

        /// <summary>
        /// One DimStyle instance shared with the canvas from Window_Loaded on; Deserialize replaces
        /// both references together.
        /// </summary>
        private DimStyle dimStyle = new DimStyle();
        public ArrowStyle arrowStyle = new ArrowStyle();

        public MainWindow()
        {
            InitializeComponent();
            // Runs right after InitializeComponent, before any window handle or data exists.
            SHChangeNotify(0x08000000, 0x0000, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// Set to true by every canvas redraw and to false after a file is written or read;
        /// closing, New and Save use it to tell whether there is unsaved work.
        /// </summary>
        public bool IsChanged=false;
     

        #region 硬件狗检测（软件狗或USB狗）
        #region 申明
        CustomerCode.PublicClass.SoftWareRegister softRegister = new CustomerCode.PublicClass.SoftWareRegister();
        /// <summary>
        /// USB watcher started at the end of Window_Loaded and removed in Window_Closing only when
        /// the close goes ahead.
        /// </summary>
        Splash.IO.PORTS.USB ezUSB = new Splash.IO.PORTS.USB();
        bool isKeyRead = false;
        EncrypDog.PublicClass.EncrpyDogMethod encrpydogmethod = new EncrypDog.PublicClass.EncrpyDogMethod();
        /// <summary>
        /// Result of the last dongle check, overwritten on every USB event.
        /// </summary>
        bool hasDog = false;
        public System.Threading.ReaderWriterLock _rwlock2 = new System.Threading.ReaderWriterLock();
        public System.Threading.ReaderWriterLock _rwlock = new System.Threading.ReaderWriterLock();
        #endregion
        /// <summary>
        /// Start-up sequence; everything runs inside one try, so the first exception stops the rest
        /// and is shown as a message box.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ((System.Windows.PresentationSource.FromVisual(this)) as System.Windows.Interop.HwndSource).AddHook(WndProc);

                foreach (var item in stackPanel_LeftToolBar.Children)
                {
                    Button button = item as Button;
                    if (button != null)
                    {
                    }
                }

                // Registered as a preview handler on the toolbar panel, so PreButtonClick runs for
                // a press on any toolbar button before that button handles it.
                stackPanel_LeftToolBar.AddHandler(Button.PreviewMouseDownEvent, new RoutedEventHandler(PreButtonClick));

                //加载断面数据
                DbCross = new CrossSoluDb(AppDomain.CurrentDomain.BaseDirectory + "Cross.dll","","");
                // The adjustment and initial parameter lists are copied into the source object,
                // which the new RoadSection then reads through DBSouce.
                SDbSource = new SectionDBSource();
                SDbSource.CrossSectionsAdjustmentList = DbCross.GetSectionAdjustmentParas();
                SDbSource.CrossSectionsInitList = DbCross.GetSectionInitParas();
                GlobalValue.EleImgListObj = new EleImageListObj(DbCross.GetEleImage());
                GlobalValue.CurDetailStyle = new CurrentDetailStyle();         
                RoadRankList = DbCross.GetRoadRankInfo();
                // The section is also published through GlobalValue so other code can reach the
                // same instance as this window and the canvas.
                roadSection = new RoadSection();
                GlobalValue.RoadSection = roadSection;
                roadSection.DBSouce = SDbSource;
           
                zoomCanvu1.InitZoomCanvu(canvas_Screen);  //载入缩放画布
                sectionDrawingCanvas1.CurRoadSection = roadSection;//将scanvas的当前断面赋值为新建的断面
                sectionDrawingCanvas1.OnRedraw += new RoadSectionDesign.UserControls.myDelegate(sectionDrawingCanvas1_OnRedraw);
                sectionDrawingCanvas1.DynamicHeightChange += new DynamicHeightChangeEventHandler(sectionDrawingCanvas1_DynamicHeightChange);
                sectionDrawingCanvas1.InsertItemManager.ControlSelected += new RoadSectionDesign.UserControls.myDelegate(DesignItemManager_MW_ControlSelected);

                // Must come before SetBaseColor, which reads CurrentSurfaceStyle from StylePara;
                // the setter also hands the style to the canvas.
                StylePara = new GeneralStyleParameter(0, 0);    //初始化界面样式
                SetBaseColor();       //设置底图颜色，一次来配合红线范围的调整

                zoomCanvu1.SetMiddle(1); //载入的时候就进行居中
                warnStr = new List<string>();
                warnStr.Add("请先新建一个断面！");
                IsSaved = false;
                // OnSavePathChanged has no handler yet at this point, so this assignment does not
                // touch the title; the subscription follows a few steps later.
                SavePath = "";
                sectionDrawingCanvas1.dimStyle = dimStyle;  //注册初始DimStyle
                arrowStyle.ArrowSize = 30;
                arrowStyle.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                arrowStyle.YLocation = 38;
                arrowStyle.BackgroundOpacity = 0;
                OnSavePathChanged += new RoadSectionDesign.UserControls.myDelegate(MainWindow_OnSavePathChange);
                #region 红线以外切除掉
                // The zoom canvas is clipped to the geometry of clipPath.
                zoomCanvu1.Clip = clipPath.Data;

                #endregion

                #region 直接打开文件
                //获取当前启动进程的命令行参数
                string[] arg = Environment.GetCommandLineArgs();

                //直接打开文件时，传参进来
                try
                {
                    // Exactly two arguments means the executable path plus one file to open, as
                    // when a file is launched from the shell; any other count skips this block.
                    if (arg.GetLength(0) == 2)
                    {
                        //用\\分隔符分割个部分
                        string[] arrFileName = arg[1].Split('\\');
                        string fileName = "";
                        for (int i = 0; i < arrFileName.Count(); i++)
                        {
                            if (i != 0)
                                arrFileName[i] = "\\" + arrFileName[i];
                            fileName += arrFileName[i];
                        }

                        //打开失败时不记下路径，以免下次保存覆盖该文件
                        if (Deserialize(fileName))
                        {
                            // Setting SavePath already updates the title through the event; the
                            // next call updates it again.
                            SavePath = fileName;
                            MainWindow_OnSavePathChange();
                            IsSaved = true;
                        }
                    }
                }
                catch
                {
                    // Deserialize catches its own errors and returns false, so this message covers
                    // exceptions thrown around it.
                    MessageBox.Show("文件无法正常打开，可能文件损坏或版本不兼容", "错误", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                #endregion

                sectionDrawingCanvas1.IsMouseCapturedChanged += new DependencyPropertyChangedEventHandler(sectionDrawingCanvas1_IsMouseCapturedChanged);

                // Registration and dongle checks start on a separate thread; StartRegisterControl
                // marshals its UI work back through the Dispatcher.
                Thread DealerThread = new Thread(StartRegisterControl);
                DealerThread.Start();


                //usb监听器
                ezUSB.AddUSBEventWatcher(new EventArrivedEventHandler(USBEventHandler), new EventArrivedEventHandler(USBEventHandler), new TimeSpan(0, 0, 1)); 
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }





        #region 监控USB口变化
        /// <summary>
        /// Runs on the watcher's thread, so every UI change goes through Dispatcher.Invoke. It acts
        /// only when the dongle state and GlobalValue.SoftwareLicense disagree. If the dongle is
        /// present while the flag is false, the key image fades in and out and the logo canvas is
        /// cleared. If the dongle is gone while the flag is true, a message is shown and the flag
        /// is cleared.
        /// </summary>
        private void USBEventHandler(object sender, EventArrivedEventArgs e)
        {
            hasDog = encrpydogmethod.IsCanUse();
            if (hasDog)
            {
                if (RoadSectionDesign.Helper.GlobalValue.SoftwareLicense)
                {
                    return;
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Opacity goes from 0 to 0.7 in 0.3 s, stays at 0.7 until 2 s, and returns
                        // to 0 at 2.5 s.
                        DoubleAnimationUsingKeyFrames dbleani2 = new DoubleAnimationUsingKeyFrames();
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(0)))));
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(0.3)))));
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(2)))));
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(2.5)))));
                        dbleani2.BeginTime = TimeSpan.FromSeconds(0);
                        image_KeyIn.BeginAnimation(OpacityProperty, dbleani2);
                        canvas_Logo.Children.Clear();
                        RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = true;
                    }));
                }
            }
            else
            {          
                    if (RoadSectionDesign.Helper.GlobalValue.SoftwareLicense)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                        // The logo is put back only when the registration state is none of trial
                        // in use, trial first use or registered; those three states keep the
                        // canvas as it is.
                        if(!((RoadSectionDesign.Helper.GlobalValue.RegState==CustomerCode.PublicClass.PublicDefaultValue.TrialUseing || RoadSectionDesign.Helper.GlobalValue.RegState==CustomerCode.PublicClass.PublicDefaultValue.TrialFirstUse)||RoadSectionDesign.Helper.GlobalValue.RegState==CustomerCode.PublicClass.PublicDefaultValue.RegisterSate))
                        {
                            SetCompanyLogo(canvas_Logo);
                        }
                            MessageBox.Show("软件狗已被拔出，请检查", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = false;
                        }));
                    }
                    else
                    {
                        return;
                    }
            }

        }
        #endregion

        #region 硬件狗检测和软件狗检测
        private void isOk()
        {
            while (true)
            {
                hasDog = encrpydogmethod.IsCanUse();
                if (hasDog)
                {
                    if (!RoadSectionDesign.Helper.GlobalValue.SoftwareLicense)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            DoubleAnimationUsingKeyFrames dbleani2 = new DoubleAnimationUsingKeyFrames();
                            dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(0)))));
                            dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(0.3)))));
                            dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(2)))));
                            dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(2.5)))));
                            dbleani2.BeginTime = TimeSpan.FromSeconds(0);
                            image_KeyIn.BeginAnimation(OpacityProperty, dbleani2);
                            canvas_Logo.Children.Clear();
                            RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = true;
                        })); 
                    }
                }
                else
                {
                    if (RoadSectionDesign.Helper.GlobalValue.SoftwareLicense)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            SetCompanyLogo(canvas_Logo);
                            MessageBox.Show("软件狗已被拔出，请检查", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = false;
                        }));
                    }
                }
                System.Threading.Thread.Sleep(1);
            }
        }
        #endregion
     
       

   
       void ViKeyClock(object source, EventArgs e)
        {
               if (isKeyRead)
                {
                    if (!RoadSectionDesign.Helper.GlobalValue.SoftwareLicense)
                    {
                        DoubleAnimationUsingKeyFrames dbleani2 = new DoubleAnimationUsingKeyFrames();
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0,KeyTime.FromTimeSpan((TimeSpan.FromSeconds(0)))));
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(0.3)))));
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0.7, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(2)))));
                        dbleani2.KeyFrames.Add(new LinearDoubleKeyFrame(0, KeyTime.FromTimeSpan((TimeSpan.FromSeconds(2.5)))));
                        dbleani2.BeginTime = TimeSpan.FromSeconds(0);
                        image_KeyIn.BeginAnimation(OpacityProperty, dbleani2);
                        canvas_Logo.Children.Clear();
                        _rwlock.AcquireWriterLock(5000);
                        try
                        {
                            RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = true;
                        }
                        finally
                        {
                            _rwlock.ReleaseWriterLock();
                        }
                        
                         MessageBox.Show("dada");
                     }
                     
                }
                else
                {
                    if (RoadSectionDesign.Helper.GlobalValue.SoftwareLicense)
                    {
                        SetCompanyLogo(canvas_Logo);
                        _rwlock.AcquireWriterLock(10);
                        try
                        {
                            RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = false;
                        }
                        finally
                        {
                            _rwlock.ReleaseWriterLock();
                        }
                        MessageBox.Show("软件狗已被拔出，请检查", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

            }
        #endregion
        /// <summary>
        /// 设置基地颜色
        /// </summary>
        public void SetBaseColor()
        {
            // Fills both the base rectangle and its grid from the current surface style; StylePara
            // must already be set.
            StylePara.CurrentSurfaceStyle.UpdateSurfaceStyle(rectangle_Base, grid_BaseFill);
        }
        /// <summary>
        /// 收到另一个进程发来的WM_COPYDATA(74)消息，若请求打开的正是当前文件，则还原窗口(SW_RESTORE = 9)
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == MessageHelper.WM_COPYDATA)
            {
                // The sender's data string is compared with SavePath as it is, so an unsaved
                // window with an empty path matches only a sender whose data is also empty.
                CopyDataStruct copyData = (CopyDataStruct)Marshal.PtrToStructure(lParam, typeof(CopyDataStruct));
                if (copyData.lpData == SavePath)
                {
                    ShowWindow(hwnd, 9);
                }
            }
            // The handled flag is not set, so the message also goes on to normal processing.
            return hwnd;
        }
        /// <summary>
        /// 在画布上显示公司标志
        /// </summary>
        public void SetCompanyLogo(Canvas canvus)
        {
            GlobalValue.SetCompanyLogo(canvus);
        }
        /// <summary>
        /// 当软件被关闭的时候，提示保存当前断面文件
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Asks only when the section has elements and IsChanged is set. With SavePath empty
            // the question is generic; otherwise it names the target file.
            if (roadSection.EleList.Count > 0)
            {
                string message = "";
                if (SavePath != null)
                {
                    if (SavePath == "")
                        message = "是否保存当前文件？";
                    else
                        message = "是否将当前文件保存到 " + SavePath + " 中？";
                }
                if (IsChanged)
                {
                    MessageBoxResult result = MessageBox.Show(message, "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
                    if (result == MessageBoxResult.Yes)
                    {
                        // Save leaves IsChanged true when the user cancels the file dialog or the
                        // write fails, and in those cases the close is cancelled.
                        Save();
                        //取消了保存或保存失败时不关闭
                        if (IsChanged)
                            e.Cancel = true;
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
            }
            //usb的监听器，确定关闭时才移除
            if (!e.Cancel)
                ezUSB.RemoveUSBEventWatcher();
           
        }

        /// <summary>
        /// Sends the login time and registration state collected at start-up, ignores any error
        /// from that, and then ends the application in the finally block.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                CustomerCode.PublicClass.GetUserInformation getinfo = new CustomerCode.PublicClass.GetUserInformation();
                getinfo.GetUserInfo(LoginTime, RoadSectionDesign.Helper.GlobalValue.RegState);
            }
            catch (Exception)
            { }
            finally
            {
                Application.Current.Shutdown();
            }
            
        }


        /// <summary>
        /// Hides the toolbar while the canvas holds mouse capture, as during a drag: it fades to 0
        /// over 200 ms and comes back to full opacity over 50 ms once capture is released.
        /// </summary>
        private void sectionDrawingCanvas1_IsMouseCapturedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sectionDrawingCanvas1.IsMouseCaptured)
            {
                DoubleAnimation dblani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(200)));
                toolBarPanel1.BeginAnimation(Border.OpacityProperty, dblani);                
            }
            else
            {
                DoubleAnimation dblani = new DoubleAnimation(1, new Duration(TimeSpan.FromMilliseconds(50)));
                toolBarPanel1.BeginAnimation(Border.OpacityProperty, dblani);                
            }
        }

        #region 点击Button

        #region 按钮的响应程序
        /// <summary>
        /// 新建断面
        /// </summary>
        private void button_New_Click(object sender, RoutedEventArgs e)
        {
            // With unsaved changes, Yes saves and creates a new section only if the save cleared
            // IsChanged, No discards and creates, and Cancel does nothing. Without changes the
            // new-section dialog opens straight away.
            try
            {
                if (IsChanged)
                {
                    MessageBoxResult result = MessageBox.Show("是否保存当前文件", "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
                    if (result == MessageBoxResult.Yes)
                    {
                        Save();
                        //保存成功后再新建
                        if (!IsChanged)
                            AddNew();
                    }
                    else if (result == MessageBoxResult.No)
                    {
                        AddNew();
                    }
                }
                else
                {
                    AddNew();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 重新计算
        /// </summary>
        private void button_ReCalculate_Click(object sender, RoutedEventArgs e)
        {
            // Clears the error line first, so a message left from earlier does not stay once the
            // input is valid.
            textBlock_Error.Text = "";
            if (roadSection.EleList.Count > 0)
            {
                // Checks the validation errors of the red line text box binding set up in
                // BindRoadInputPara; the recalculation runs only when there are none.
                if (Validation.GetErrors(textBox_RedLineLength).Count == 0)
                {
                    // Recalculation is not called directly: progressBar_MaxReCal runs it when the
                    // progress bar reaches its maximum.
                    ShowProgressPanel(1, "重计算", this.progressBar_MaxReCal);
                }
                else
                {
                    string errorstr = Validation.GetErrors(textBox_RedLineLength)[0].ErrorContent.ToString();
                    textBlock_Error.Text = errorstr;
                    MessageBox.Show("请输入正确的红线范围", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                textBlock_Error.Text = warnStr[0];
            }
        }
        /// <summary>
        /// 自由添加标注
        /// </summary>
        private void button_AddDim_Click_1(object sender, RoutedEventArgs e)
        {
            // At most five dimension panels: a count of 4 still adds one, a count of 5 shows the
            // limit message.
            if (sectionDrawingCanvas1.DimList.Count < 5)
                AddDim();
            else
                MessageBox.Show("标注数量最多不超过5个", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        /// <summary>
        /// 删除全部标注，包括干扰线
        /// </summary>
        private void button_RemoveAllDim_Click(object sender, RoutedEventArgs e)
        {
            sectionDrawingCanvas1.RemoveAllDimPanel();
        }
        /// <summary>
        /// 居中显示
        /// </summary>
        private void button_Center_Click(object sender, RoutedEventArgs e)
        {
            // Centres the view at the scale GetProperScale computes from the current section
            // width.
            zoomCanvu1.SetMiddle(ProperScale);   
        }
        /// <summary>
        /// 打开原有断面文件
        /// </summary>
        private void button_Open_Click(object sender, RoutedEventArgs e)
        {
            string filename = "";
            Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();
            open.Filter = "横断面文件(.sec)|*.sec|全部文件(.*)|*.*";
            if (open.ShowDialog() == true)
            {
                filename = open.FileName; //获取整个文件路径
                // Deserialize shows its own error and returns false on failure; the flags and
                // SavePath then stay as they were, so a later save cannot overwrite the unreadable
                // file.
                if (Deserialize(filename))
                {
                    IsSaved = true;
                    IsChanged = false; //为了避免第一次在新建的过程中增加了元素之后视为断面更改忽视
                    // Setting SavePath also updates the window title through OnSavePathChanged.
                    SavePath = open.FileName;
                }
            }
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        private void button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                Button btn = sender as Button;
                // Moving focus to the button lets a focused text box whose binding updates on lost
                // focus write its value into the model before the snapshot is taken.
                btn.Focus();
                Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message +"\n"+ ex.StackTrace);
            }
        }

        /// <summary>
        /// 另存为
        /// </summary>
        private void button_SaveTo_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            btn.Focus();
           
            // Clearing IsSaved makes Save show the file dialog; if the user cancels it, Save sets
            // IsSaved back to true when a SavePath already exists.
            IsSaved = false;
            Save();
        }

        /// <summary>
        /// 风格调整
        /// </summary>
        private void button_ChangeStyle_Click(object sender, RoutedEventArgs e)
        {
            // Only one style editor is allowed at a time: an open one is found among the owned
            // windows, and the button then does nothing.
            bool isStyleEditOpen = false;
            //如果存在styleEdit的实例，则跳过
            foreach (Window item in OwnedWindows)
            {
                if (item is Win_StyleEditDialog)
                    isStyleEditOpen = true;
            }
            if (!isStyleEditOpen)
            {
                Win_StyleEditDialog styleEdit = new Win_StyleEditDialog(this);
                styleEdit.ShowInTaskbar = false;
                styleEdit.Owner = this;
                SetWinStartUpLocation(styleEdit);
                // Opened without blocking, unlike the dimension and arrow dialogs, so the main
                // window stays usable while styles are edited.
                styleEdit.Show();
            }
        }
        /// <summary>
        /// 图像截取(打印)
        /// </summary>
        private void button_Print_Click(object sender, RoutedEventArgs e)
        {
            //在产生图片之前，先舍弃那些被选择的对象
            sectionDrawingCanvas1.ClearSelectElement();

            Win_Print w_Print = new Win_Print(zoomCanvu1);
            w_Print.Owner = this;
            // Uses the same factor of 20 per unit of section width as GetProperScale, e.g. a total
            // width of 40 gives a width of 800.
            w_Print.ProperWidth = roadSection.TotalWidth * 20;
            w_Print.ShowDialog();
        }
        /// <summary>
        /// 右侧按钮，标注的样式
        /// </summary>
        private void button_DimStyle_Click(object sender, RoutedEventArgs e)
        {
            popDim.IsOpen = false;
            // The dialog works directly on the canvas dimension list and the shared dimStyle, so
            // its changes apply to those objects.
            Win_DimParaDialog dimStyleDlg = new Win_DimParaDialog(sectionDrawingCanvas1.DimList, dimStyle, sectionDrawingCanvas1);
            dimStyleDlg.ResizeMode = ResizeMode.NoResize;
            dimStyleDlg.Owner = this;
            SetWinStartUpLocation(dimStyleDlg);
            dimStyleDlg.ShowDialog();

        }
    
        /// <summary>
        /// 右侧按钮，箭头的样式
        /// </summary>
        private void button_ArrowStyle_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            // One handler serves two buttons, told apart by Name: one opens the arrow dialog, the
            // other toggles arrow visibility, updates its own caption and redraws the arrows.
            if (btn.Name == "button_ArrowStyle")
            {
                Win_ArrowParaDialog arrowParaDialog =new Win_ArrowParaDialog(this);
                arrowParaDialog.ResizeMode = ResizeMode.NoResize;
                arrowParaDialog.Owner = this;
                SetWinStartUpLocation(arrowParaDialog);
                arrowParaDialog.ShowDialog();
            }
            else if (btn.Name == "button_ArrowHideShow")
            {
                if (arrowStyle.IsHide)
                {
                    arrowStyle.IsHide = false;
                    btn.Content = "隐 藏 箭 头";
                }
                else
                {
                    arrowStyle.IsHide = true;
                    btn.Content = "显 示 箭 头";
                }
                sectionDrawingCanvas1.ArrowPanel.DrawArrow();
            }
        }

        #endregion

        #region 成员函数
        /// <summary>
        /// 新建断面
        /// </summary>
        public void AddNew()
        {
            Win_AddNewSectionDialog addNewSection = new Win_AddNewSectionDialog();
            addNewSection.RoadRankList = RoadRankList;
            addNewSection.Owner = this;
            addNewSection.ShowDialog();
            // Nothing changes unless the dialog returns true, so cancelling leaves the current
            // section intact.
            if (addNewSection.DialogResult == true)
            {
                // Dimensions, element selection and insert items from the previous section are
                // cleared before the new parameters are applied.
                sectionDrawingCanvas1.RemoveAllDimPanel();
                //清除之前编辑的数据
                sectionDrawingCanvas1.ClearSelectElement();
                sectionDrawingCanvas1.InsertItemManager.ClearInsertItems();

                string roadName = addNewSection.textBox_RoadName.Text;
                RoadRankInfo roadRank = (RoadRankInfo)addNewSection.SelectedToggleButton.Tag;
                int leftLaneNo = (int)addNewSection.comboBox_LeftLaneNo.SelectedItem;
                int rightLaneNo = (int)addNewSection.comboBox_RightLaneNo.SelectedItem;
                double redLineLength = Convert.ToDouble(addNewSection.textBox_RedLineLength.Text);
                roadInputPara = new RoadInputPara(1, roadName, roadRank, leftLaneNo, rightLaneNo, redLineLength);
                roadSection.RoadInputPara = roadInputPara;

                BindRoadInputPara();
                // The section is set up in a fixed order: series, then isolation belt type,
                // vehicle lateral width, element widths in Init mode, then belt and lamp types and
                // vehicle images. CreateATyicalRoad uses the same order, and ReCalculate repeats
                // the middle steps in Adjust mode.
                roadSection.InitSectionSeries();
                roadSection.CorrectTheIsoBeltType();
                roadSection.CorrectVehLateralWidth();
                roadSection.CalculateElementWidth(SectionCalculateState.Init);
                roadSection.InitIsoBeltAndLampType();
                roadSection.SetVehImageIndex(StylePara.DrawStyleIndex);


                // Resets the canvas to its default height and the base rectangle to the same size
                // and position DynamicHeightChange uses for a canvas at that height.
                sectionDrawingCanvas1.Height = GlobalValue.DefHeight;
                rectangle_Base.Height = 985;
                Canvas.SetTop(rectangle_Base, 1515);

                sectionDrawingCanvas1.LeftSideView.svItem = new SideViewsItem() { SideViewType = SideViewType.House, SideViewDirection = HorizontalDirection.Left };
                sectionDrawingCanvas1.RightSideView.svItem = new SideViewsItem() { SideViewType = SideViewType.House, SideViewDirection = HorizontalDirection.Right };
                sectionDrawingCanvas1.CenterLine.Visibility = Visibility.Visible;
                sectionDrawingCanvas1.RedrawEntire();
                zoomCanvu1.SetMiddle(ProperScale);
                // Starts the new section with two dimension panels, one for each argument value.
                sectionDrawingCanvas1.AddNewDimPanel(false);
                sectionDrawingCanvas1.AddNewDimPanel(true);

                if (textBlock_Error.Text == warnStr[0])
                {
                    textBlock_Error.Text = "";
                }
                // A new section has no file yet, so the next save asks for a path and the title
                // shows it as unsaved.
                IsSaved = false;
                SavePath = "";
            }
        }

        /// <summary>
        /// 保存断面
        /// </summary>
        private void Save()
        {
            try
            {
                dimSerializer = new DimListSerializer(sectionDrawingCanvas1);
                RoadSectionDesign.Model.SerializeRoadSection_Ver2100 serializeSection =
                    new RoadSectionDesign.Model.SerializeRoadSection_Ver2100();
                serializeSection.EleList = roadSection.EleList;
                serializeSection.RoadInputPara = roadSection.RoadInputPara;
                serializeSection.LeftSideViewItem = sectionDrawingCanvas1.LeftSideView.svItem;
                serializeSection.RightSideViewItem = sectionDrawingCanvas1.RightSideView.svItem;
                serializeSection.dimSerializer = dimSerializer;
                serializeSection.dimStyle = sectionDrawingCanvas1.dimStyle;
                serializeSection.StylePara = StylePara;
                serializeSection.arrowStyle = arrowStyle.Serialize();
                serializeSection.SectionCanvasHeight = sectionDrawingCanvas1.Height;
                serializeSection.InsertItems = sectionDrawingCanvas1.InsertItemManager.InsertItems;
                // Records the version of the running assembly in the file.
                serializeSection.VersionNo = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
               
                if (roadSection.EleList.Count > 0)
                {
                    if (!IsSaved)
                    {
                        Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
                        saveDialog.DefaultExt = ".sec";
                        saveDialog.FileName = roadInputPara.Name;
                        saveDialog.Filter = "*.sec|*.sec";
                        if (saveDialog.ShowDialog() == true)
                        {
                            Serialize(saveDialog.FileName, serializeSection);
                            IsSaved = true;
                            SavePath = saveDialog.FileName;
                        }
                        else
                        {
                            // When the dialog is cancelled during Save As, IsSaved is restored if
                            // a path already exists, so a later plain save goes back to that file.
                            if (SavePath != "")
                                IsSaved = true;
                        }
                    }
                    else
                    {
                        Serialize(SavePath, serializeSection);
                    }
                }
                else
                {
                    textBlock_Error.Text = warnStr[0];
                }
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the background thread started by Serialize. The argument array holds the road
        /// name, the red line length as text and the rank name. It builds a usage record of vehicle
        /// count, element count and one TypeName_Width_Height# entry per element. It sends the
        /// record only when it differs from the last one sent, ignoring UseTime. Any exception is
        /// swallowed.
        /// </summary>
        private void UpLoadProjectData(object o)
        {
            string[] eleProjectData = (string[])o;    //断面项目数据
            try
            {
                int vechicleCount = 0;
                for (int i = 0; i < roadSection.EleList.Count; i++)
                {
                    if (roadSection.EleList[i] is VehicleElement)
                        vechicleCount++;
                }
                string roadEleString = "";
                for (int i = 0; i < roadSection.EleList.Count; i++)
                {
                    // Example: two elements of widths 3.5 and 2 give two such segments, each
                    // ending in #, in list order.
                    roadEleString += roadSection.EleList[i].EleTypeName + "_" + roadSection.EleList[i].EleWidth +
                        "_" + roadSection.EleList[i].EleHeight + "#";
                }
                CustomerCode.PublicClass.UseSoftRecord softrecord = new CustomerCode.PublicClass.UseSoftRecord(eleProjectData[0], 
                    Convert.ToDouble(eleProjectData[1]), vechicleCount, roadSection.EleList.Count, roadEleString, eleProjectData[2],
                    CustomerCode.PublicClass.PublicDefaultValue.Version);
                if (!RoadSectionDesign.Helper.GlobalValue.ComparaEty(lastSoftRecord, softrecord, new string[] { "UseTime" }))
                {
                    CustomerCode.PublicClass.GetUserInformation getinfo = new CustomerCode.PublicClass.GetUserInformation();
                    getinfo.AddUseSoftRecord(softrecord);
                }
                // Remembered even when nothing was sent, so the next save is compared against this
                // record.
                lastSoftRecord = softrecord;
            }
            catch(Exception)
            {
            }
           
        }
        /// <summary>
        /// 重新计算断面的宽度
        /// </summary>
        public void ReCalculate()
        {
            // Selection is cleared before recalculating so no drawer stays bound to an element
            // whose width is about to change.
            sectionDrawingCanvas1.ClearSelectElement();
            roadSection.CorrectTheIsoBeltType();
            roadSection.CorrectVehLateralWidth();
            roadSection.CalculateElementWidth(SectionCalculateState.Adjust);
            sectionDrawingCanvas1.RedrawEntire();
        }
        /// <summary>
        /// 计算错误的时候，显示提示信息
        /// </summary>
        public void ProgressValueMax()
        {
            textBlock_Error.Text = warnStr[0];
        }
        public void ReDrawAll()
        {
            // Drawers are initialised before elements are redrawn; arrows and dimensions come
            // after so they are placed over the redrawn elements.
            sectionDrawingCanvas1.InitDrawElements();
            sectionDrawingCanvas1.ReDrawElements(); 
            sectionDrawingCanvas1.ArrowPanel.DrawArrow();
            sectionDrawingCanvas1.ReDrawDims();

            StylePara.CurrentSurfaceStyle.UpdateSurfaceStyle(rectangle_Base, grid_BaseFill);//用于调整路面的皮肤
            UpdateSkyStyle(StylePara.SkyStyleIndex);//用于调整天空的皮肤
        }
        /// <summary>
        /// 改变天空颜色
        /// </summary>
        /// <param name="i"></param>
        public void UpdateSkyStyle(int i)
        {
            RoadSectionDesign.Helper.ImageSeeker imageseek = new RoadSectionDesign.Helper.ImageSeeker();
            // Loads the sky image numbered i from the Sky folder. If the seeker returns an empty
            // list, indexing its first entry throws.
            List<Image> skyImages = imageseek.GetImagesByFolderName("Images/Sky/" + i + ".jpg");
            Image_Background.Source = skyImages[0].Source;
        }
        /// <summary>
        /// 添加标注
        /// </summary>
        public void AddDim()
        {
            textBlock_Error.Text = "";
            // A dimension panel is added only when the section has elements; otherwise the
            // create-a-section warning is shown.
            if (roadSection.EleList.Count > 0)
            {
                sectionDrawingCanvas1.AddNewDimPanel(false);
            }
            else
            {
                textBlock_Error.Text = warnStr[0];
            }
        }
        #endregion
     

        #endregion

        #region 左侧工具条
        /// <summary>
        /// 左侧工具栏，添加断面界面元素
        /// 在模拟拖动上进行了完善，鼠标按几次，就会添加几次
        /// </summary>
        void AddItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Button button = sender as Button;
            // A new drawer is made on every press, so each press starts its own element.
            UC_ElementDrawer tmpEleDrawer = new UC_ElementDrawer(sectionDrawingCanvas1);
            if (roadSection.EleList.Count > 0)
            {
                if (button.Name == "addCar")
                {
                    // Each button name picks an element type and a default width; a name not
                    // listed here leaves the drawer's element unset.
                    VehicleElement ele = new VehicleElement(3, SectionElementDir.In);
                    ele.EleWidth = 3.5;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addBus")
                {
                    VehicleElement ele = new VehicleElement(5, SectionElementDir.In);
                    ele.EleWidth = 3.75;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addTruck")
                {
                    VehicleElement ele = new VehicleElement(4, SectionElementDir.In);
                    ele.EleWidth = 3.75;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addTramcar")
                {
                    VehicleElement ele = new VehicleElement(18, SectionElementDir.In);
                    ele.EleWidth = 4;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addPedestrian")
                {
                    PedestrianElement ele = new PedestrianElement();
                    ele.EleWidth = 3;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addBicycle")
                {
                    BicycleElement ele = new BicycleElement(SectionElementDir.In);
                    ele.EleWidth = 3;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addIsoBelt")
                {
                    IsoBeltElement ele = new IsoBeltElement(IsoBeltType.Unkown);
                    ele.EleWidth = 2;
                    tmpEleDrawer.RelativeElement = ele;

                    #region 隔离带在这里单独解决了隔离带光强的问题，这个的问题需要在页面绘制之前解决
                    // Every lamp and barrier image drawer of the new belt gets its detail disabled
                    // before the element is first drawn.
                    foreach (var sectionDrawM in ele.DrawManagerList)//相同的断面形式
                    {
                        foreach (var imgDrawer in sectionDrawM.ImgDrawerList)
                        {
                            //只有两种会产生光强的问题
                            //只要是立灯都不能拖动到最外边
                            if (imgDrawer is LampEleImgDrawer || imgDrawer is BarrierEleImgDrawer)
                            {
                                imgDrawer.PubDrawDetail.IsEnable = false;
                            }
                        }
                    }
                    #endregion
                }
                else if (button.Name == "addBusStop")
                {
                    BusStopElement ele = new BusStopElement(9);
                    ele.EleWidth = 3;
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addOverpass")
                {
                    UserDefineElement ele = new UserDefineElement(UserDefineType.Overpass, ImageLocation.Left);
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addWater")
                {
                    UserDefineElement ele = new UserDefineElement(UserDefineType.Water, ImageLocation.Left);
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addParkLane")
                {
                    UserDefineElement ele = new UserDefineElement(UserDefineType.ParkLane, ImageLocation.Left);
                    tmpEleDrawer.RelativeElement = ele;
                }
                else if (button.Name == "addNone")
                {
                    UserDefineElement ele = new UserDefineElement(UserDefineType.URoadface, ImageLocation.Left);
                    tmpEleDrawer.RelativeElement = ele;
                }
                // The drawer becomes the canvas selection and NewMouseDown hands it the current
                // mouse press, so the element follows the mouse from there.
                sectionDrawingCanvas1.SelectedELeDrawer = tmpEleDrawer;
                sectionDrawingCanvas1.NewMouseDown(tmpEleDrawer);

                sectionDrawingCanvas1.ShowBorderOutside();
            }
            else
            {
                textBlock_Error.Text = warnStr[0];
            }

        }
        /// <summary>
        /// 左侧工具栏，当添加断面界面元素的时候，改变鼠标上的图形
        /// </summary>
        void toolBarPanel1_MouseEnter(object sender, MouseEventArgs e)
        {
            string str = AppDomain.CurrentDomain.BaseDirectory;
            // The cursor file is loaded from the application folder each time the mouse enters the
            // toolbar; a missing file makes the Cursor constructor throw.
            this.Cursor = new System.Windows.Input.Cursor(str + "\\Drag.cur");
        }
        /// <summary>
        /// 左侧工具栏，恢复鼠标图像
        /// </summary>
        void toolBarPanel1_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        #endregion
      
        #region 序列化文件
        /// <summary>
        /// 序列化，即保存文件
        /// DataContractSerializer不足之处，未能序列化文档，而且可保存个数太少，已经SVG
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="serializeSection"></param>
        private void Serialize(string fileName, SerializeRoadSection_Ver2100 serializeSection)
        {
            if (fStream != null) fStream.Close();
            // FileMode.Create truncates an existing file or creates a new one.
            fStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(fStream, serializeSection);
            fStream.Flush();
            // Cleared only after the write, so an exception from the formatter leaves IsChanged
            // set and the callers treat the save as not done.
            IsChanged = false;
            //保存成功之后
            ShowProgressPanel(2, "保存文件");
            string[] eleProjectData = new string[] { roadInputPara.Name, roadInputPara.RedLineLength.ToString(), roadInputPara.Rank.RoadRankName };
            // Runs as a background thread, so an upload still in progress does not keep the
            // process alive after shutdown.
            Thread thread = new Thread(new ParameterizedThreadStart(UpLoadProjectData));
            thread.IsBackground = true;
            thread.Start(eleProjectData);
        }
        /// <summary>
        /// 用BinaryFormatter方法打开*.sec文件，只读本程序的类型；打开失败时返回false
        /// </summary>
        /// <param name="fileName"></param>
        private bool Deserialize(string fileName)
        {
            try
            {
                RoadSectionDesign.Model.SerializeRoadSection_Ver2100 serializeSection = new RoadSectionDesign.Model.SerializeRoadSection_Ver2100();
                if (fStream != null)
                {
                    fStream.Close();
                }
                fStream = new FileStream(fileName, FileMode.Open);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SectionFileBinder();
                object fileContent = formatter.Deserialize(fStream);  //object是万物之源
                // Files in the older SerializeRoadSection format are converted to the Ver2100
                // form, so all later steps deal with a single type.
                if (fileContent is SerializeRoadSection)
                {
                    RoadSectionDesign.Model.SerializeRoadSection fileSection = (RoadSectionDesign.Model.SerializeRoadSection)fileContent;
                    serializeSection = fileSection.ConvertToVer2100();
                }
                else if (fileContent is SerializeRoadSection_Ver2100)
                {
                    serializeSection = (RoadSectionDesign.Model.SerializeRoadSection_Ver2100)fileContent;
                }

                // The model is restored first; assigning StylePara also pushes the style to the
                // canvas before anything is drawn.
                roadSection.EleList = serializeSection.EleList;
                roadInputPara = roadSection.RoadInputPara = serializeSection.RoadInputPara;
                sectionDrawingCanvas1.LeftSideView.svItem = serializeSection.LeftSideViewItem;
                sectionDrawingCanvas1.RightSideView.svItem = serializeSection.RightSideViewItem;
                StylePara = serializeSection.StylePara;
                dimSerializer = serializeSection.dimSerializer;
                arrowStyle = serializeSection.arrowStyle.Deserialize();
                sectionDrawingCanvas1.Height = serializeSection.SectionCanvasHeight;

                BindRoadInputPara();
                // Belt and lamp types are set up again only for files in the older format.
                if (fileContent is SerializeRoadSection)
                    roadSection.InitIsoBeltAndLampType();

                ReDrawAll();
                textBlock_RoadActualWidth.Text = roadSection.TotalWidth.ToString();
                sectionDrawingCanvas1.CenterLine.Visibility = Visibility.Visible;



                // Old dimension panels are removed before the saved style is put back, and the
                // saved dimensions are rebuilt after it, so they are created with the loaded
                // style.
                sectionDrawingCanvas1.RemoveAllDimPanel();//删除之前的所有标注
                dimStyle = sectionDrawingCanvas1.dimStyle = serializeSection.dimStyle;//反序列化标注风格
                dimSerializer.DeserializableDimEleItemList(sectionDrawingCanvas1);
                zoomCanvu1.SetMiddle(0.9);
                // Reset after the redraws above, because every canvas redraw sets IsChanged to
                // true through sectionDrawingCanvas1_OnRedraw.
                IsChanged = false;
                // Called directly with no sender or arguments to bring side views, arrow position
                // and base rectangle in line with the loaded canvas height.
                sectionDrawingCanvas1_DynamicHeightChange(null, null);
                sectionDrawingCanvas1.InsertItemManager.ClearInsertItems();
                sectionDrawingCanvas1.InsertItemManager.DeserializeImageItem(serializeSection.InsertItems);
                return true;
            }
            catch (Exception ex)
            {
                //未能打开的文件不再占用
                if (fStream != null)
                    fStream.Close();
                MessageBox.Show("文件读取过程中：" + ex.Message+"\n"+ex.StackTrace, "警告");
                return false;
            }
        }
        #endregion

        #region 各个类型初始化赋值函数
        /// <summary>
        /// 计算断面的高度和宽度比最小是0.2,方便以后增加显示内容
        /// </summary>
        /// <returns></returns>
        public double GetProperScale()
        {
            // Fits the section, at 20 units per unit of width, into the screen width less 200,
            // clamped between the zoom minimum and 1. Example: a width of 1000 and a section of 60
            // give 800/1200, about 0.67. A zero section width gives +Infinity from the double
            // division, which clamps to 1.
            double scale = (canvas_Screen.ActualWidth-200) / (roadSection.TotalWidth * 20);//断面的比例
            if (scale < zoomCanvu1.minScale)
            {
                scale = zoomCanvu1.minScale;
            }
            if (scale > 1)
            {
                scale = 1;
            }
            return scale;
        }
        #endregion

        #region 进度条
        /// <summary>
        /// 显示进度窗口，进度变化时调用指定的方法
        /// </summary>
        private void ShowProgressPanel(int interval, string title, RoutedPropertyChangedEventHandler<double> method)
        {
            // Shows a non-modal progress window that counts at the given interval; the handler is
            // attached to its progress bar so the caller learns when it fills.
            Win_Progress progressWin = new Win_Progress(this);
            progressWin.Owner = this;
            progressWin.Show();
            progressWin.StartProgress(interval);
            progressWin.Title = title;
            progressWin.progressBar.ValueChanged += method;
        }
        /// <summary>
        /// 进度条走满之后重新计算断面
        /// </summary>
        private void progressBar_MaxReCal(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ProgressBar bar = sender as ProgressBar;
            // Acts only when the value equals the maximum exactly; intermediate values are
            // ignored.
            if (bar.Value == bar.Maximum)
            {
                ReCalculate();
            }
        }
        /// <summary>
        /// 显示进度窗口
        /// </summary>
        private void ShowProgressPanel(int interval, string title)
        {
            Win_Progress progressWin = new Win_Progress(this);
            progressWin.Owner = this;
            progressWin.Show();
            progressWin.StartProgress(interval);
            progressWin.Title = title;
        }
        /// <summary>
        /// 显示进度窗口，不启动进度
        /// </summary>
        private void ShowProgressPanel(string title)
        {
            Win_Progress progressWin = new Win_Progress(this);
            progressWin.Owner = this;
            progressWin.Show();
            progressWin.Title = title;
        }
        #endregion

        #region 响应函数

        private void BindRoadInputPara()
        {
            // Red line binding: two-way with the PropertyChanged trigger, so each keystroke is
            // checked by RedLineValidate and, when valid, written to the model. It raises the
            // validation error and source-updated events that textBox_RedLineLength_Error and
            // textBox_RedLineLength_SourceUpdated respond to.
            Binding bd_RedLineLen = new Binding("RedLineLength");
            bd_RedLineLen.Source = roadInputPara;
            bd_RedLineLen.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bd_RedLineLen.NotifyOnValidationError = true;
            bd_RedLineLen.ValidationRules.Add(new RoadSectionDesign.DiaLog.RedLineValidate());
            bd_RedLineLen.NotifyOnSourceUpdated = true;
            bd_RedLineLen.Mode = BindingMode.TwoWay;//红线里采用的是双向绑定

            textBox_RedLineLength.SetBinding(TextBox.TextProperty, bd_RedLineLen);

            Binding bd_RoadName = new Binding("Name");
            bd_RoadName.Source = roadInputPara;
            bd_RoadName.Mode = BindingMode.TwoWay;

            textBlock_RoadName.SetBinding(TextBox.TextProperty, bd_RoadName);

            // Set once, not bound, so it shows the rank as it was when this method last ran.
            textBlock_RoadType.Text = roadInputPara.Rank.RoadRankName;
        }
        /// <summary>
        /// 在保存路径发生变化的时候，激发此方法
        /// </summary>
        void MainWindow_OnSavePathChange()
        {
            // An empty path shows the unsaved marker in the title; any other path is shown in
            // brackets.
            if (SavePath != "")
                Title = "济安软件-横断面v2.1.0   [" + SavePath + "]";
            else
                Title = "济安软件-横断面v2.1.0   [未保存]";
        }
        /// <summary>
        /// 当scanvas断面重新绘制的时候，更改当前状态，变为已经修改
        /// </summary>
        void sectionDrawingCanvas1_OnRedraw()
        {
                // Every canvas redraw refreshes the displayed width and marks the section as
                // changed; Deserialize relies on this and resets the flag afterwards.
                textBlock_RoadActualWidth.Text = roadSection.TotalWidth.ToString();//红线范围内的宽度改变了，发生变化
                IsChanged = true;
        }
        /// <summary>
        /// 发生当线的高度产生变化的时候，此函数可以处理下面这个画布，保证下面画布的高度和上面画布的高度可以保持一致
        /// </summary>
        void sectionDrawingCanvas1_DynamicHeightChange(object sender, EventArgs e)
        {
            double sectionHeight = sectionDrawingCanvas1.Height;
            // Side views grow by however much the canvas exceeds its default height; e.g. a canvas
            // 200 above the default gives 1515 + 200 = 1715.
            sectionDrawingCanvas1.LeftSideView.svItem.TotalHeight = 1515 + sectionHeight - GlobalValue.DefHeight;
            sectionDrawingCanvas1.RightSideView.svItem.TotalHeight = 1515 + sectionHeight - GlobalValue.DefHeight;

            //在主窗体发生变化的时候，始终将箭头控件放在最高位置
            arrowStyle.YLocation = 100 * (1 - sectionDrawingCanvas1.ArrowPanel.YLocation / sectionHeight);
            if (sectionHeight > GlobalValue.DefHeight)
            {
                // The base rectangle shrinks by the extra height and moves down by the same
                // amount, so its bottom stays at 1515 + 985 = 2500; e.g. 200 extra gives height
                // 785 at top 1715.
                rectangle_Base.Height = 985 + (GlobalValue.DefHeight - sectionHeight) ;
                Canvas.SetTop(rectangle_Base, 1515 - GlobalValue.DefHeight + sectionHeight);//保持两者的距离不变，总体往上移动

                sectionDrawingCanvas1.InitDrawElements();//绘制配色背景的宽度范围矩形
                sectionDrawingCanvas1.ReDrawElements();//绘制填充颜色
            }
            else
            {
                rectangle_Base.Height = 985;
                Canvas.SetTop(rectangle_Base, 1515);
                // A canvas below its default height is raised back to it, so the canvas is never
                // shorter than the default.
                sectionDrawingCanvas1.Height = GlobalValue.DefHeight;
            }
        }
        /// <summary>
        /// 红线范围有错误信息激发的时候
        /// </summary>
        void textBox_RedLineLength_Error(object sender, ValidationErrorEventArgs e)
        {
            if (Validation.GetErrors(textBox_RedLineLength).Count > 0)
            {
                // Shows the text of the error carried by the event while any validation error
                // remains, and clears the line once all are gone.
                textBlock_Error.Text = e.Error.ErrorContent as string;
            }
            else
            {                
                textBlock_Error.Text = "";
            }
        }
        /// <summary>
        /// 红线范围更新之后，重新绘制两侧景观
        /// </summary>
        void textBox_RedLineLength_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            sectionDrawingCanvas1.DrawSidesView();
        }

        #endregion

        #region 快捷键
        /// <summary>
        /// 快捷键：删除、取消、新建、打开、保存、另存、打印、风格等
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Key-up shortcuts. Delete removes whatever EditState says is selected. Escape leaves
            // an add-item mode, or else clears every selection. Ctrl combinations and F12 raise
            // the Click event of the matching button, so they run exactly the code the buttons
            // run.
            bool ctrlDown = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
            if (e.Key == Key.Delete)
            {
                if (EditState == EditState.DetailEdit || EditState == EditState.ElementEdit)
                    sectionDrawingCanvas1.DeleteSelectedElement();
                else if (EditState == EditState.DimEdit)
                    sectionDrawingCanvas1.DeleteDimPanel();
                else if (EditState == EditState.ItemEdit)
                    sectionDrawingCanvas1.InsertItemManager.DeleteSelectedItems();
            }
            if (e.Key == Key.Escape)
            {
                if (sectionDrawingCanvas1.AddInsertItemState != AddInsertItemState.None)
                {
                    sectionDrawingCanvas1.SetEditStateToNoEdit();
                }
                else
                {
                    InitSelectState();
                    // Moving focus to a toolbar button takes keyboard focus away from the canvas
                    // and any text box after the selection is cleared.
                    addCar.Focus();
                }
            }
            if (e.Key == Key.N && ctrlDown)
                button_New.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.O && ctrlDown)
                button_Open.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.S && ctrlDown)
                button_Save.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            // Save As uses F12 alone, without Ctrl.
            if (e.Key == Key.F12)
                button_SaveTo.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.P && ctrlDown)
                button_Print.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.R && ctrlDown)
                button_ChangeStyle.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.T && ctrlDown)
            {
                //切换天空背景
                if (StylePara.SkyStyleIndex < 2)
                    StylePara.SkyStyleIndex = StylePara.SkyStyleIndex + 1;
                else
                    StylePara.SkyStyleIndex = 0;
                UpdateSkyStyle(StylePara.SkyStyleIndex);
            }
            if (e.Key == Key.D && ctrlDown)
                button_DimStyle.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.W && ctrlDown)
                button_ArrowStyle.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.E && ctrlDown)
                button_Center.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            if (e.Key == Key.Q && ctrlDown)
                button_AddDim.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }
        /// <summary>
        /// 回车重计算，方向键调整元素宽高或移动插入项，复制粘贴
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the recalculation button while an element, detail, dimension or item is
            // being edited. While editing text or with nothing selected it only deselects insert
            // items. Either way the key is marked handled.
            if (e.Key == Key.Return)
            {
                if (EditState != EditState.TextEdit && EditState != EditState.None)
                {
                    button_ReCalculate.Focus();
                    button_ReCalculate.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    e.Handled = true;
                }
                else
                {
                    sectionDrawingCanvas1.InsertItemManager.SetSelectedItemsToFalse();
                    e.Handled = true;
                }
            }
            if (EditState == EditState.ElementEdit || EditState == EditState.DetailEdit)
            {
                if (e.Key == Key.Up)
                {
                    // Arrow keys click the size buttons of the element editor, found by name in
                    // its panel: up and down change height, left and right change width.
                    Button btn = (Button)sectionDrawingCanvas1.dialogPanelGrid.FindName("button_EleHeightAdd");
                    btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    e.Handled = true;
                }
                if (e.Key == Key.Down)
                {
                    Button btn = (Button)sectionDrawingCanvas1.dialogPanelGrid.FindName("button_EleHeightReduce");
                    btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    e.Handled = true;
                }
                if (e.Key == Key.Left)
                {
                    Button btn = (Button)sectionDrawingCanvas1.dialogPanelGrid.FindName("button_EleWidthReduce");
                    btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    e.Handled = true;
                }
                if (e.Key == Key.Right)
                {
                    Button btn = (Button)sectionDrawingCanvas1.dialogPanelGrid.FindName("button_EleWidthAdd");
                    btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    e.Handled = true;
                }
            }
            if (EditState == EditState.ItemEdit)
            {
                //按住Ctrl时微调
                double step = 10;
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    step = 1;
                }
                if (e.Key == Key.Up)
                {
                    foreach (ContentControl item in sectionDrawingCanvas1.InsertItemManager.SelectedItems)
                        Canvas.SetTop(item, Canvas.GetTop(item) - step);
                    e.Handled = true;
                }
                if (e.Key == Key.Down)
                {
                    foreach (ContentControl item in sectionDrawingCanvas1.InsertItemManager.SelectedItems)
                        Canvas.SetTop(item, Canvas.GetTop(item) + step);
                    e.Handled = true;
                }
                if (e.Key == Key.Left)
                {
                    foreach (ContentControl item in sectionDrawingCanvas1.InsertItemManager.SelectedItems)
                        Canvas.SetLeft(item, Canvas.GetLeft(item) - step);
                    e.Handled = true;
                }
                if (e.Key == Key.Right)
                {
                    foreach (ContentControl item in sectionDrawingCanvas1.InsertItemManager.SelectedItems)
                        Canvas.SetLeft(item, Canvas.GetLeft(item) + step);
                    e.Handled = true;
                }
                // Runs for any key pressed while in item edit, keeping the text manager and edit
                // panel positioned next to the items.
                sectionDrawingCanvas1.InsertItemManager.SetTextManagerLocation();
                sectionDrawingCanvas1.InsertItemManager.SetEditPanelLocation();
            }
            if (e.Key == Key.C && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                if (EditState == EditState.ItemEdit)
                {
                    // Stores the selected list itself, not copies. The system clipboard is emptied
                    // so that a later Ctrl+V finds no image, text or file there and falls through
                    // to this list.
                    sectionDrawingCanvas1.InsertItemManager.CopyItemsList = sectionDrawingCanvas1.InsertItemManager.SelectedItems;
                    Clipboard.Clear();
                }
            }
            if (e.Key == Key.V && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                // Paste priority: clipboard image, then text, then file list, then the items
                // stored by Ctrl+C.
                if (Clipboard.ContainsImage())
                    sectionDrawingCanvas1.InsertItemManager.CopyImageFromClipBoard();
                else if (Clipboard.ContainsText())
                    sectionDrawingCanvas1.InsertItemManager.CopyTextFromClipBoard();
                else if (Clipboard.ContainsFileDropList())
                    sectionDrawingCanvas1.InsertItemManager.CopyFileFromClipBoard();
                else if (sectionDrawingCanvas1.InsertItemManager.CopyItemsList != null)
                    sectionDrawingCanvas1.InsertItemManager.CopyItems(sectionDrawingCanvas1.InsertItemManager.CopyItemsList);
            }
        }
        #endregion

        #region 折叠菜单响应函数
        /// <summary>
        /// 自定义形象 响应函数
        /// </summary>
        private void addUserDefine_MouseEnter(object sender, MouseEventArgs e)
        {
            popSubmenu.IsOpen = true;
        }
        /// <summary>
        /// 自定义形象 响应函数
        /// </summary>
        private void addUserDefine_Click(object sender, RoutedEventArgs e)
        {
            popSubmenu.IsOpen = true;
        }
        /// <summary>
        /// 添加配置按钮，用于关闭其他配置的popup,否则会互相遮盖
        /// </summary>
        private void OtherBotton_MouseEnter(object sender, MouseEventArgs e)
        {
            popSubmenu.IsOpen = false;
        }
        /// <summary>
        /// 点击画布区域时关闭弹出菜单
        /// </summary>
        private void gird_Center_MouseDown(object sender, MouseButtonEventArgs e)
        {
            popSubmenu.IsOpen = false;
            popDim.IsOpen = false;
            popText.IsOpen = false;
        }
        #endregion

        #region 实现操作
        /// <summary>
        /// 添加元素的时候，显示主菜单控件
        /// </summary>
        private void ButtonMouseEnterDetect(object sender, RoutedEventArgs e)
        {
            // Opens the popup that belongs to the button under the mouse and closes the other
            // three, so at most one of these popups is open.
            Button btn=sender as Button;
            if (btn != null)
            {
                if (btn.Name == "button_DimEdit")
                    popDim.IsOpen = true;
                else
                    popDim.IsOpen = false;

                if (btn.Name == "button_TextEdit")
                    popText.IsOpen = true;
                else
                    popText.IsOpen = false;

                if (btn.Name == "button_ArrowEdit")
                    popArrow.IsOpen = true;
                else
                    popArrow.IsOpen = false;

                if (btn.Name == "button_ImageEdit")
                    popImage.IsOpen = true;
                else
                    popImage.IsOpen = false;
            }
        }
        /// <summary>
        /// 当按钮被点击的时候，隐藏其他控件
        /// </summary>
        private void MainPopupButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes all four popups first, then opens only the one that belongs to the clicked
            // button.
            popDim.IsOpen = false;
            popText.IsOpen = false;
            popArrow.IsOpen = false;
            popImage.IsOpen = false;
            Button btn = sender as Button;
            if (btn != null)
            {
                if (btn.Name == "button_DimEdit")
                    popDim.IsOpen = true;
                if (btn.Name == "button_TextEdit")
                    popText.IsOpen = true;
                if (btn.Name == "button_ImageEdit")
                    popImage.IsOpen = true;
                if (btn.Name == "button_ArrowEdit")
                    popArrow.IsOpen = true;
            }
        }
        /// <summary>
        /// 子菜单按钮被点击的时候，隐藏控件
        /// </summary>
        private void PopupButton_Click(object sender, RoutedEventArgs e)
        {
            popDim.IsOpen = false;
            popText.IsOpen = false;
            popArrow.IsOpen = false;
            popImage.IsOpen = false;
        }
        /// <summary>
        /// 打开帮助菜单
        /// </summary>
        private void button_Help_Click(object sender, RoutedEventArgs e)
        {
            popSubmenu_Help.IsOpen = !popSubmenu_Help.IsOpen;
        }
        /// <summary>
        /// 打开使用手册
        /// </summary>
        private void UserHelperl_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // One handler for the help menu, dispatched on button Name: it opens the manual from
            // the application folder (a failure to start it is reported), shows version
            // information, opens the team window or starts registration.
            if (btn.Name == "ReadManual")
            {
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "用户说明.pdf";
                try
                {
                    System.Diagnostics.Process.Start(path);
                }
                catch
                {
                    MessageBox.Show(path + "无法打开", "错误", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            }
            if (btn.Name == "CopyRight")
            {
                MessageBox.Show("济安横断面设计软件V2.1.0 基础版" + "\n\n" + "版权所有：上海济安交通工程咨询有限公司", "版本信息", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            if (btn.Name == "AboutUs")
            {
                Win_DevelopmentTeam win = new Win_DevelopmentTeam();
                win.Owner = this;
                win.ShowDialog();
            }
            if (btn.Name == "SoftRegister")
            {
                // Registration is skipped when the stored state is already registered.
                if (RoadSectionDesign.Helper.GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.RegisterSate)
                {
                    MessageBox.Show("产品已激活", "提示");
                    return;
                }
                Win_Register w1 = new Win_Register();
                w1.ResizeMode = ResizeMode.NoResize;
                w1.Owner = this;
                w1.ShowDialog();
            }
        }

        private void SetWinStartUpLocation(Window win)
        {
            // Places the dialog 100 to the right of and below the window when it is in the normal
            // state; when maximized or minimized the window's Left and Top do not give its
            // on-screen position, so a fixed point 100, 100 is used.
            if (this.WindowState == WindowState.Normal)
            {
                win.Left = this.Left + 100;
                win.Top = this.Top + 100;
            }
            else
            {
                win.Left = 100;
                win.Top = 100;
            }
        }
        #endregion

        #region 硬件狗验证

        #region 授权过程中的监督设备
        /// <summary>
        /// Starts empty, so the first upload is compared against a blank record.
        /// </summary>
        private CustomerCode.PublicClass.UseSoftRecord lastSoftRecord = new CustomerCode.PublicClass.UseSoftRecord();
        public CustomerCode.PublicClass.SoftWareRegister softreg = new CustomerCode.PublicClass.SoftWareRegister();
        /// <summary>
        /// Filled on the registration thread at start-up and sent from Window_Closed.
        /// </summary>
        private string LoginTime;
        //滞留监督
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Counts minutes of use in the current run; starts at 1 and goes up on each tick of the
        /// one-minute timer.
        /// </summary>
        private int UseTime = 1;
        #endregion
        /// <summary>
        /// 监督或者滞留过程开启
        /// </summary>
        #region 开一个线程
         void StartRegisterControl()
        {
            // The time is fetched on the worker thread; the rest is queued to the UI thread, since
            // it changes the logo canvas and may start a DispatcherTimer.
            LoginTime = softreg.DataStandardTime().ToString();
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ThreadStart(() =>
                    {
                        try
                        {
                            CustomerCode.PublicClass.GetUserInformation getInfo = new CustomerCode.PublicClass.GetUserInformation();
                            // A failed legality check shows the logo. Otherwise a usable dongle
                            // sets the license flag at once, and without one the registration
                            // state decides the rest.
                            if (!getInfo.Legal())
                            {
                                SetCompanyLogo(canvas_Logo);
                            }
            else
            {
                if (encrpydogmethod.IsCanUse())
                {
                    RoadSectionDesign.Helper.GlobalValue.SoftwareLicense = true;
                }
                else
                {
                    RegisterLoadPrepare();
                }
            }
                        }
                        catch (Exception)
                        {
                            // Any exception during these checks puts the state into trial-expired
                            // and shows the logo.
                            RoadSectionDesign.Helper.GlobalValue.RegState = CustomerCode.PublicClass.PublicDefaultValue.TrialOutUse;
                            SetCompanyLogo(canvas_Logo);
                            MessageBox.Show("软件注册异常");
                        }
                    }));
        }
        #endregion
        /// <summary>
        /// 对于非硬件狗授权的处理
        /// </summary>
        #region 对非授权的处理
        private void RegisterLoadPrepare()
        {
            LoginTime = softreg.DataStandardTime().ToString();
            // The stored registration state is read into GlobalValue. The two trial-in-force
            // states update the trial record and start the use timer. Expired or exception states
            // show the logo. Any other value, such as registered, leaves things as they are.
            RoadSectionDesign.Helper.GlobalValue.RegState = softreg.GetRegistedState();
            if (RoadSectionDesign.Helper.GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.TrialFirstUse)
            {
                softreg.CreateTrialReg();
                StartClock();
            
            }
            else if (RoadSectionDesign.Helper.GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.TrialUseing)
            {
                softreg.UpdateTrialReg();
                StartClock();
              }
            else if (RoadSectionDesign.Helper.GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.TrialOutUse)
            {
                softreg.UpdateTrialReg();
                 SetCompanyLogo(canvas_Logo);
              }
            else if (RoadSectionDesign.Helper.GlobalValue.RegState == CustomerCode.PublicClass.PublicDefaultValue.TrialExcepation)
            {
                SetCompanyLogo(canvas_Logo);
            }
        }
        /// <summary>
        /// 开启滞留过程
        /// </summary>
        private void StartClock()
        {
            // The timer ticks every minute on the UI thread and runs Clock each time.
            timer.Tick += new EventHandler(Clock);
            timer.Interval = TimeSpan.FromMinutes(1.0);
            timer.Start();
        }
        /// <summary>
        /// 滞留过程，一定时间后关闭
        /// </summary>
        private void Clock(object source, EventArgs e)
        {
                UseTime++;
            // Shuts the application down once the counter reaches the configured value; since
            // counting starts at 1, a value of N ends the run on tick N − 1, e.g. 60 gives about
            // 59 minutes.
            if(UseTime>=Convert.ToInt32(CustomerCode.PublicClass.PublicDefaultValue.TestDefaultHour) )
                Application.Current.Shutdown();
            return;
        }
        //临时测试界面
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            RoadSectionDesign.DiaLog.WinTest win = new RoadSectionDesign.DiaLog.WinTest();
            win.Show();
        }

        #endregion
        #endregion



        #region 文字元素录入
        //文字录入按钮，点击时，画布的状态进入文字处理画布
        private void button_AddText_Click(object sender, RoutedEventArgs e)
        {
            // Puts the canvas into add-text mode with a cross cursor and drops any element
            // selection, so the next canvas interaction is not taken as element editing.
            sectionDrawingCanvas1.AddInsertItemState = AddInsertItemState.AddText;
            sectionDrawingCanvas1.Cursor = Cursors.Cross;
            sectionDrawingCanvas1.ClearSelectElement();
        }
        //当XXControl刚被选中的时候，设置所有XXControl的opacity为0，以方便编辑
        private void DesignItemManager_MW_ControlSelected()
        {
            // Sets recShow on every element drawer to full transparency once an insert item is
            // selected, so the rectangles do not cover the item being edited.
            foreach(var item in sectionDrawingCanvas1.EleDrawerList)
            {
                item.recShow.Opacity = 0;
            }
        }

        /// <summary>
        /// 显示编辑器
        /// </summary>
        /// <param name="sender"> 带有Tag的对象</param>
        /// <param name="e"></param>
        public void CreateEditorEventHandle(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 当点击关闭按钮后，内标注的编辑器将关闭
        /// </summary>
        /// <param name="sender">带有tag的对象</param>
        /// <param name="e"></param>
        public void RemoveEditorEventHandle(object sender, RoutedEventArgs e)
        {
            // Each editor is removed only if the zoom canvas holds it, so the handler can run
            // whether or not the editors are shown.
            if (zoomCanvu1.Children.Contains(sectionDrawingCanvas1.dialogPanelGrid))
                zoomCanvu1.Children.Remove(sectionDrawingCanvas1.dialogPanelGrid);
            if (zoomCanvu1.Children.Contains(sectionDrawingCanvas1.uc_ElementDetailEditor))
                zoomCanvu1.Children.Remove(sectionDrawingCanvas1.uc_ElementDetailEditor);
        }
        //按钮，用于为断面添加文字元素
        private void button_AddTextItems_Click(object sender, RoutedEventArgs e)
        {
            // Builds text items from the current section parameters, then clears the element
            // selection.
            sectionDrawingCanvas1.AddTextItemsForSection(roadInputPara);
            sectionDrawingCanvas1.ClearSelectElement();
        }

        /// <summary>
        /// 加载配置时，初始化状态,用于当画布发生以下操作之后
        /// </summary>
        public void InitSelectState()
        {
            // The null check lets this run even while the canvas field is still unset.
            if (sectionDrawingCanvas1 != null)
            {
                sectionDrawingCanvas1.InsertItemManager.SetSelectedItemsToFalse();
                sectionDrawingCanvas1.ClearSelectElement();
            }
        }      
        /// <summary>
        /// 复制待复制的插入项，并将复制品设为选中
        /// </summary>
        public void CopyItems()
        {
            List<ContentControl> copies = new List<ContentControl>();
            // Each stored item is cloned by the insert-item manager, and the list is replaced by
            // the clones, so the next call copies these clones rather than the originals.
            foreach (ContentControl item in sectionDrawingCanvas1.InsertItemManager.CopyItemsList)
            {
                copies.Add(sectionDrawingCanvas1.InsertItemManager.CopyContentControl(item));
            }
            sectionDrawingCanvas1.InsertItemManager.CopyItemsList = copies;
            foreach (ContentControl item in sectionDrawingCanvas1.InsertItemManager.CopyItemsList)
            {
                // Marks each clone selected through the Selector.IsSelected attached property.
                System.Windows.Controls.Primitives.Selector.SetIsSelected(item, true);
            }
        }
        /// <summary>
        /// 生成一个典型的道路断面
        /// </summary>
        public void CreateATyicalRoad()
        {
            // Fixed defaults: two lanes on each side, a red line length of 40 and the road rank at
            // index 2. Unlike AddNew it sets no vehicle images, adds no dimension panels and hides
            // the arrow panel by setting its opacity to 0.
            string roadName = "NoName";
            int leftLaneNo = 2;
            int rightLaneNo = 2;
            double redLineLength = 40;
            roadInputPara = new RoadInputPara(1, roadName, RoadRankList[2], leftLaneNo, rightLaneNo, redLineLength);
            roadSection.RoadInputPara = roadInputPara;
            BindRoadInputPara();
            roadSection.InitSectionSeries();
            roadSection.CorrectTheIsoBeltType();
            roadSection.CorrectVehLateralWidth();
            roadSection.CalculateElementWidth(SectionCalculateState.Init);
            roadSection.InitIsoBeltAndLampType();
            sectionDrawingCanvas1.Height = GlobalValue.DefHeight;
            rectangle_Base.Height = 985;
            Canvas.SetTop(rectangle_Base, 1515);
            sectionDrawingCanvas1.LeftSideView.svItem = new SideViewsItem() { SideViewType = SideViewType.House, SideViewDirection = HorizontalDirection.Left };
            sectionDrawingCanvas1.RightSideView.svItem = new SideViewsItem() { SideViewType = SideViewType.House, SideViewDirection = HorizontalDirection.Right };
            sectionDrawingCanvas1.InitDrawElements();
            sectionDrawingCanvas1.ReDrawElements();
            sectionDrawingCanvas1.ArrowPanel.Opacity = 0;
            zoomCanvu1.SetMiddle(ProperScale);
        }
        //按钮，用于清除断面的文字元素
        private void button_RemoveTextItems_Click(object sender, RoutedEventArgs e)
        {
            sectionDrawingCanvas1.ClearTextItemsForSection();
        }
        #endregion

        #region 图片置入
        /// <summary>
        /// 添加图片按钮，调用打开文件要求打开指定的图片文件，然后进行处理，只能添加图片类型，用Image展示
        /// </summary>
        private void button_AddImage_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn.Name == "button_AddImage")
            {
                Microsoft.Win32.OpenFileDialog open = new Microsoft.Win32.OpenFileDialog();
                // Several files may be picked; each path is handed to the insert-item manager. The
                // element selection is cleared even when the dialog is cancelled.
                open.Multiselect = true;
                open.Filter = "图片文件|*.png;*.jpg;*.bmp;*.gif;*.tif|全部文件(.*)|*.*";

                if (open.ShowDialog() == true)
                {
                    for (int i = 0; i < open.FileNames.Length; i++)
                    {
                        string fileName = open.FileNames[i]; //获取整个文件路径
                        sectionDrawingCanvas1.InsertItemManager.CopyFileFromFilePath(fileName);
                    }
                }
                sectionDrawingCanvas1.ClearSelectElement();
            }
            else if (btn.Name == "button_ClearImage")
            {
                // The clear button removes every image item through the insert-item manager.
                sectionDrawingCanvas1.InsertItemManager.ClearAllImages();
            }

        }
        #endregion

        #region 添加标注
        /// <summary>
        /// 添加水平或竖直的自定义标注
        /// </summary>

        private void button_AddUDim_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // Only the horizontal button's name selects horizontal; any other button that reaches
            // this handler sets vertical.
            if(btn.Name=="button_AddUDimHor")
                sectionDrawingCanvas1.InsertItemManager.UDimDirection=UDimDirection.Horizontal;
            else
                sectionDrawingCanvas1.InsertItemManager.UDimDirection=UDimDirection.Vertical;
            // Puts the canvas into add-dimension mode with an I-beam cursor and closes the
            // dimension popup.
            sectionDrawingCanvas1.AddInsertItemState = AddInsertItemState.AddDim;
            sectionDrawingCanvas1.Cursor = Cursors.IBeam;
            sectionDrawingCanvas1.ClearSelectElement();
            popDim.IsOpen = false;
        }
        #endregion

        /// <summary>
        /// 当画布的编辑状态不属于任务编辑状态的时候，进入非编辑状态，一般用于双击空白画布处
        /// 使编辑器可以隐藏起来
        /// </summary>
        private void Window_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Being a preview handler, it runs for any double click in the window, before the
            // element under the mouse sees it.
            sectionDrawingCanvas1.SetEditStateToNoEdit();
        }
        /// <summary>
        /// 当按几个固定按钮的时候，状态进入非编辑状态
        /// </summary>
        public void PreButtonClick(object sender, RoutedEventArgs e)
        {
            // Wired to the toolbar's PreviewMouseDown in Window_Loaded, so pressing any toolbar
            // button first ends a pending add-text or add-dimension mode.
            if(sectionDrawingCanvas1.AddInsertItemState!=AddInsertItemState.None)
            sectionDrawingCanvas1.SetEditStateToNoEdit();
        }
    }
}
