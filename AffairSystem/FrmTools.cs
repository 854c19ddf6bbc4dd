/*
 * A borderless tool window that combines five tools: a countdown with a looping alarm, a
 * stopwatch, a delayed full-screen capture, a launcher for an area capture, and a toggle that
 * hides or shows every note window. Each clickable label's Text is its own state: click handlers
 * compare it with the State strings and write the next one back. Three timers drive the tools.
 * tCount ticks each second while a countdown runs and calls Ring after the deadline, until
 * pbtnRing_Click stops the sound and resets the countdown. tWatch refreshes the stopwatch, and
 * tTime runs for the form's whole life to count down the capture delay. Closing stops any sound
 * and clears AffairMain.frmTools.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AffairSystem.DataModel;
using System.Runtime.InteropServices;
using AffairSystem.Common;
using System.Media;

namespace AffairSystem
{
    public class FrmTools : Form
    {
        private System.ComponentModel.IContainer components = null;
        private PictureBox pbtnRing;
        private NumericUpDown numTMinute;
        private Label labMsg;
        private NumericUpDown numTSecond;
        private Label label1;
        private Label labBegin;
        private Label labReset;
        private Label labStop;
        private Label labMessage;
        private Timer tCount;
        private Label labClose;
        private PictureBox pbtnClose;
        private Label labRing;
        private Timer tTime;
        private GroupBox groupBox1;
        private GroupBox groupBoxCount;
        private Timer tWatch;
        private Label labWatch;
        private Label labWBegin;
        private Label labWReset;
        private PictureBox pictureBox1;
        private ToolTip tTip;
        private GroupBox groupBox2;
        private Button btnAllPrint;
        private Button btnMousePrint;
        private NumericUpDown nudPrint;
        private Label label2;
        private Label label3;
        private GroupBox groupBox3;
        private PictureBox pbBowl;
        private Label labBowl;
        /// <summary>
        /// Stays null until the first Ring after a deadline, so both places that stop it check for
        /// null first.
        /// </summary>
        private SoundPlayer sndPlayer;
        /// <summary>
        /// True from the first Ring after expiry until pbtnRing_Click, and keeps Ring from
        /// restarting the sound each second.
        /// </summary>
        private bool IsRinging = false;

        /// <summary>
        /// 位块转换
        /// </summary>
        /// <param name="hdcDest">目标设备的句柄</param>
        /// <param name="nXDest">目标对象的左上角的X坐标</param>
        /// <param name="nYDest">目标对象的左上角的Y坐标</param>
        /// <param name="nWidth">目标对象的矩形的宽度</param>
        /// <param name="nHeight">目标对象的矩形的长度</param>
        /// <param name="hdcSrc">源设备的句柄</param>
        /// <param name="nXSrc">源对象的左上角的X坐标</param>
        /// <param name="nYSrc">源对象的左上角的Y坐标</param>
        /// <param name="dwRop">光栅的操作值</param>
        /// <returns></returns>
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(
        IntPtr hdcDest, // handle to destination DC 
        int nXDest,  // x-coord of destination upper-left corner 
        int nYDest,  // y-coord of destination upper-left corner 
        int nWidth,  // width of destination rectangle 
        int nHeight, // height of destination rectangle 
        IntPtr hdcSrc,  // handle to source DC 
        int nXSrc,   // x-coordinate of source upper-left corner 
        int nYSrc,   // y-coordinate of source upper-left corner 
        int dwRop  // raster operation code 
        );


        /// <summary>
        /// Copies the desktop, reached through Graphics.FromHwnd(IntPtr.Zero), into a bitmap the
        /// size of the primary screen with a SourceCopy BitBlt at (0,0), so pixels map one to one.
        /// </summary>
        public static System.Drawing.Bitmap windowFullScreen()
        {
            //得到全屏图像
            Graphics g1 = Graphics.FromHwnd(IntPtr.Zero);
            // Only the primary screen is captured, and the caller owns the returned bitmap.
            System.Drawing.Bitmap MyImage = new System.Drawing.Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, g1);
            Graphics g2 = Graphics.FromImage(MyImage);
            // Each Graphics is locked while its HDC is held, so both are released before
            // disposing.
            IntPtr dc1 = g1.GetHdc();
            // BitBlt takes raw device contexts, so both HDCs are taken before the copy.
            IntPtr dc2 = g2.GetHdc();
            //源图像和目标图像位置大小相同
            BitBlt(dc2, 0, 0, MyImage.Width, MyImage.Height, dc1, 0, 0, (int)CopyPixelOperation.SourceCopy);
            g2.ReleaseHdc(dc2);
            g1.ReleaseHdc(dc1);
            g2.Dispose();
            g1.Dispose();
            return MyImage;
        }

        /// <summary>
        /// These texts are compared with the labels' Text to decide what a click does, so the label
        /// text is the only record of timer state. Changing a string here changes behaviour as well
        /// as display.
        /// </summary>
        private struct State
        {
            /// <summary>
            /// The designer also writes these literals straight into labWBegin and labWReset, which
            /// FrmTools_Load never rewrites, so the stopwatch's comparisons only work while the
            /// designer text and these values match.
            /// </summary>
            public static string Begin = "开始!";
            public static string Pause = "暂停!";
            public static string Continue = "继续!";
            public static string Reset = "重置!";
            public static string Stop = "停止!";

        }

        public FrmTools()
        {
            InitializeComponent();
            // InitializeComponent must run first so the Controls collection passed on already
            // holds every control.
            MainFun.InitForm(Controls);
        }

        /// <summary>
        /// The three timers and the tooltip were created with components as their container, so
        /// disposing it disposes them with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout notes: tTime starts enabled, tCount ticks every 1000 ms, and tWatch keeps the
        /// default Windows Forms interval. pbtnRing and labRing start hidden until Ring shows them.
        /// labClose shares pbtnClose_Click, labRing shares pbtnRing_Click and labBowl shares
        /// pbBowl_Click. pictureBox1 fills the form and is added last, so it sits behind the other
        /// controls and receives the drag events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTools));
            this.pbtnRing = new PictureBox();
            this.numTMinute = new NumericUpDown();
            this.labMsg = new Label();
            this.numTSecond = new NumericUpDown();
            this.label1 = new Label();
            this.labBegin = new Label();
            this.labReset = new Label();
            this.labStop = new Label();
            this.labMessage = new Label();
            this.tCount = new Timer(this.components);
            this.labClose = new Label();
            this.pbtnClose = new PictureBox();
            this.labRing = new Label();
            this.tTime = new Timer(this.components);
            this.groupBox1 = new GroupBox();
            this.labWatch = new Label();
            this.labWBegin = new Label();
            this.labWReset = new Label();
            this.groupBoxCount = new GroupBox();
            this.tWatch = new Timer(this.components);
            this.pictureBox1 = new PictureBox();
            this.tTip = new ToolTip(this.components);
            this.groupBox2 = new GroupBox();
            this.label3 = new Label();
            this.nudPrint = new NumericUpDown();
            this.label2 = new Label();
            this.btnAllPrint = new Button();
            this.btnMousePrint = new Button();
            this.groupBox3 = new GroupBox();
            this.labBowl = new Label();
            this.pbBowl = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbtnRing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTSecond)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbtnClose)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBoxCount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrint)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBowl)).BeginInit();
            this.SuspendLayout();
            // 
            // pbtnRing
            // 
            this.pbtnRing.BackColor = Color.Transparent;
            this.pbtnRing.Cursor = Cursors.Hand;
            this.pbtnRing.Image = ((Image)(resources.GetObject("pbtnRing.Image")));
            this.pbtnRing.InitialImage = null;
            this.pbtnRing.Location = new Point(286, 12);
            this.pbtnRing.Name = "pbtnRing";
            this.pbtnRing.Size = new Size(46, 44);
            this.pbtnRing.SizeMode = PictureBoxSizeMode.Zoom;
            this.pbtnRing.TabIndex = 35;
            this.pbtnRing.TabStop = false;
            this.pbtnRing.Visible = false;
            this.pbtnRing.Click += new EventHandler(this.pbtnRing_Click);
            // 
            // numTMinute
            // 
            this.numTMinute.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.numTMinute.ForeColor = Color.Green;
            this.numTMinute.Location = new Point(7, 18);
            this.numTMinute.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numTMinute.Name = "numTMinute";
            this.numTMinute.Size = new Size(49, 21);
            this.numTMinute.TabIndex = 37;
            // 
            // labMsg
            // 
            this.labMsg.AutoSize = true;
            this.labMsg.BackColor = Color.Transparent;
            this.labMsg.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labMsg.ForeColor = Color.Green;
            this.labMsg.Location = new Point(58, 22);
            this.labMsg.Name = "labMsg";
            this.labMsg.Size = new Size(18, 12);
            this.labMsg.TabIndex = 38;
            this.labMsg.Text = "分";
            // 
            // numTSecond
            // 
            this.numTSecond.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.numTSecond.ForeColor = Color.Green;
            this.numTSecond.Location = new Point(76, 18);
            this.numTSecond.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.numTSecond.Name = "numTSecond";
            this.numTSecond.Size = new Size(49, 21);
            this.numTSecond.TabIndex = 39;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.Green;
            this.label1.Location = new Point(130, 23);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 12);
            this.label1.TabIndex = 40;
            this.label1.Text = "秒 后提醒我";
            // 
            // labBegin
            // 
            this.labBegin.AutoSize = true;
            this.labBegin.BackColor = Color.Transparent;
            this.labBegin.Cursor = Cursors.Hand;
            this.labBegin.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labBegin.ForeColor = Color.FromArgb(255, 128, 0);
            this.labBegin.Location = new Point(211, 23);
            this.labBegin.Name = "labBegin";
            this.labBegin.Size = new Size(38, 12);
            this.labBegin.TabIndex = 41;
            this.labBegin.Text = "开始!";
            this.tTip.SetToolTip(this.labBegin, "开始倒计时");
            this.labBegin.Click += new EventHandler(this.labBegin_Click);
            // 
            // labReset
            // 
            this.labReset.AutoSize = true;
            this.labReset.BackColor = Color.Transparent;
            this.labReset.Cursor = Cursors.Hand;
            this.labReset.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labReset.ForeColor = Color.FromArgb(255, 128, 0);
            this.labReset.Location = new Point(306, 23);
            this.labReset.Name = "labReset";
            this.labReset.Size = new Size(38, 12);
            this.labReset.TabIndex = 42;
            this.labReset.Text = "重置!";
            this.tTip.SetToolTip(this.labReset, "重置倒计时");
            this.labReset.Click += new EventHandler(this.labReset_Click);
            // 
            // labStop
            // 
            this.labStop.AutoSize = true;
            this.labStop.BackColor = Color.Transparent;
            this.labStop.Cursor = Cursors.Hand;
            this.labStop.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labStop.ForeColor = Color.FromArgb(255, 128, 0);
            this.labStop.Location = new Point(259, 23);
            this.labStop.Name = "labStop";
            this.labStop.Size = new Size(38, 12);
            this.labStop.TabIndex = 43;
            this.labStop.Text = "停止!";
            this.tTip.SetToolTip(this.labStop, "暂停倒计时");
            this.labStop.Click += new EventHandler(this.labStop_Click);
            // 
            // labMessage
            // 
            this.labMessage.AutoSize = true;
            this.labMessage.BackColor = Color.Transparent;
            this.labMessage.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labMessage.ForeColor = Color.Green;
            this.labMessage.Location = new Point(7, 48);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new Size(292, 12);
            this.labMessage.TabIndex = 44;
            this.labMessage.Text = "倒计时:还有 0 小时 0 分 0 秒,一共还有 0 秒\"";
            // 
            // tCount
            // 
            this.tCount.Interval = 1000;
            this.tCount.Tick += new EventHandler(this.tCount_Tick);
            // 
            // labClose
            // 
            this.labClose.AutoSize = true;
            this.labClose.Cursor = Cursors.Hand;
            this.labClose.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labClose.ForeColor = Color.Green;
            this.labClose.Location = new Point(348, 57);
            this.labClose.Name = "labClose";
            this.labClose.Size = new Size(31, 12);
            this.labClose.TabIndex = 103;
            this.labClose.Text = "取消";
            this.labClose.Click += new EventHandler(this.pbtnClose_Click);
            // 
            // pbtnClose
            // 
            this.pbtnClose.BackColor = Color.Transparent;
            this.pbtnClose.Cursor = Cursors.Hand;
            this.pbtnClose.Image = ((Image)(resources.GetObject("pbtnClose.Image")));
            this.pbtnClose.InitialImage = null;
            this.pbtnClose.Location = new Point(340, 12);
            this.pbtnClose.Name = "pbtnClose";
            this.pbtnClose.Size = new Size(46, 44);
            this.pbtnClose.SizeMode = PictureBoxSizeMode.Zoom;
            this.pbtnClose.TabIndex = 102;
            this.pbtnClose.TabStop = false;
            this.pbtnClose.Click += new EventHandler(this.pbtnClose_Click);
            // 
            // labRing
            // 
            this.labRing.AutoSize = true;
            this.labRing.BackColor = Color.Transparent;
            this.labRing.Cursor = Cursors.Hand;
            this.labRing.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labRing.ForeColor = Color.Green;
            this.labRing.Location = new Point(295, 58);
            this.labRing.Name = "labRing";
            this.labRing.Size = new Size(31, 12);
            this.labRing.TabIndex = 104;
            this.labRing.Text = "停止";
            this.labRing.Visible = false;
            this.labRing.Click += new EventHandler(this.pbtnRing_Click);
            // 
            // tTime
            // 
            this.tTime.Enabled = true;
            this.tTime.Interval = 1000;
            this.tTime.Tick += new EventHandler(this.tTime_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labWatch);
            this.groupBox1.Controls.Add(this.labWBegin);
            this.groupBox1.Controls.Add(this.labWReset);
            this.groupBox1.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.ForeColor = Color.Green;
            this.groupBox1.Location = new Point(13, 145);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(372, 55);
            this.groupBox1.TabIndex = 105;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "秒表";
            // 
            // labWatch
            // 
            this.labWatch.AutoSize = true;
            this.labWatch.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labWatch.Location = new Point(7, 26);
            this.labWatch.Name = "labWatch";
            this.labWatch.Size = new Size(33, 12);
            this.labWatch.TabIndex = 103;
            this.labWatch.Text = "time";
            // 
            // labWBegin
            // 
            this.labWBegin.AutoSize = true;
            this.labWBegin.BackColor = Color.Transparent;
            this.labWBegin.Cursor = Cursors.Hand;
            this.labWBegin.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labWBegin.ForeColor = Color.FromArgb(255, 128, 0);
            this.labWBegin.Location = new Point(288, 27);
            this.labWBegin.Name = "labWBegin";
            this.labWBegin.Size = new Size(38, 12);
            this.labWBegin.TabIndex = 45;
            this.labWBegin.Text = "开始!";
            this.tTip.SetToolTip(this.labWBegin, "开始秒表计时");
            this.labWBegin.Click += new EventHandler(this.labWBegin_Click);
            // 
            // labWReset
            // 
            this.labWReset.AutoSize = true;
            this.labWReset.BackColor = Color.Transparent;
            this.labWReset.Cursor = Cursors.Hand;
            this.labWReset.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labWReset.ForeColor = Color.FromArgb(255, 128, 0);
            this.labWReset.Location = new Point(329, 27);
            this.labWReset.Name = "labWReset";
            this.labWReset.Size = new Size(38, 12);
            this.labWReset.TabIndex = 46;
            this.labWReset.Text = "重置!";
            this.tTip.SetToolTip(this.labWReset, "重置秒表计时");
            this.labWReset.Click += new EventHandler(this.labWReset_Click);
            // 
            // groupBoxCount
            // 
            this.groupBoxCount.Controls.Add(this.labMessage);
            this.groupBoxCount.Controls.Add(this.numTMinute);
            this.groupBoxCount.Controls.Add(this.labMsg);
            this.groupBoxCount.Controls.Add(this.numTSecond);
            this.groupBoxCount.Controls.Add(this.label1);
            this.groupBoxCount.Controls.Add(this.labBegin);
            this.groupBoxCount.Controls.Add(this.labReset);
            this.groupBoxCount.Controls.Add(this.labStop);
            this.groupBoxCount.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.groupBoxCount.ForeColor = Color.Green;
            this.groupBoxCount.Location = new Point(13, 70);
            this.groupBoxCount.Name = "groupBoxCount";
            this.groupBoxCount.Size = new Size(372, 70);
            this.groupBoxCount.TabIndex = 106;
            this.groupBoxCount.TabStop = false;
            this.groupBoxCount.Text = "倒计时";
            // 
            // tWatch
            // 
            this.tWatch.Tick += new EventHandler(this.tWatch_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Cursor = Cursors.Default;
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(403, 327);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 108;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseMove += new MouseEventHandler(this.FrmTools_MouseMove);
            this.pictureBox1.MouseDown += new MouseEventHandler(this.FrmTools_MouseDown);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.nudPrint);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.btnAllPrint);
            this.groupBox2.Controls.Add(this.btnMousePrint);
            this.groupBox2.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.groupBox2.ForeColor = Color.Green;
            this.groupBox2.Location = new Point(205, 207);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(180, 104);
            this.groupBox2.TabIndex = 107;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "截图";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = Color.Green;
            this.label3.Location = new Point(150, 30);
            this.label3.Name = "label3";
            this.label3.Size = new Size(18, 12);
            this.label3.TabIndex = 45;
            this.label3.Text = "秒";
            // 
            // nudPrint
            // 
            this.nudPrint.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.nudPrint.ForeColor = Color.Green;
            this.nudPrint.Location = new Point(98, 25);
            this.nudPrint.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.nudPrint.Name = "nudPrint";
            this.nudPrint.Size = new Size(49, 21);
            this.nudPrint.TabIndex = 41;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.Green;
            this.label2.Location = new Point(13, 30);
            this.label2.Name = "label2";
            this.label2.Size = new Size(83, 12);
            this.label2.TabIndex = 42;
            this.label2.Text = "全屏截图延迟";
            // 
            // btnAllPrint
            // 
            this.btnAllPrint.Cursor = Cursors.Hand;
            this.btnAllPrint.FlatStyle = FlatStyle.Flat;
            this.btnAllPrint.Location = new Point(11, 62);
            this.btnAllPrint.Name = "btnAllPrint";
            this.btnAllPrint.Size = new Size(75, 23);
            this.btnAllPrint.TabIndex = 1;
            this.btnAllPrint.Text = "全屏截图";
            this.btnAllPrint.UseVisualStyleBackColor = true;
            this.btnAllPrint.Click += new EventHandler(this.btnAllPrint_Click);
            // 
            // btnMousePrint
            // 
            this.btnMousePrint.Cursor = Cursors.Hand;
            this.btnMousePrint.FlatStyle = FlatStyle.Flat;
            this.btnMousePrint.Location = new Point(94, 62);
            this.btnMousePrint.Name = "btnMousePrint";
            this.btnMousePrint.Size = new Size(75, 23);
            this.btnMousePrint.TabIndex = 0;
            this.btnMousePrint.Text = "鼠标截图";
            this.btnMousePrint.UseVisualStyleBackColor = true;
            this.btnMousePrint.Click += new EventHandler(this.btnMousePrint_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labBowl);
            this.groupBox3.Controls.Add(this.pbBowl);
            this.groupBox3.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.groupBox3.ForeColor = Color.Green;
            this.groupBox3.Location = new Point(13, 207);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(180, 104);
            this.groupBox3.TabIndex = 106;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "便利贴管理";
            // 
            // labBowl
            // 
            this.labBowl.BackColor = Color.Transparent;
            this.labBowl.Cursor = Cursors.Hand;
            this.labBowl.Font = new Font("幼圆", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labBowl.ForeColor = Color.Green;
            this.labBowl.Location = new Point(46, 83);
            this.labBowl.Name = "labBowl";
            this.labBowl.Size = new Size(83, 18);
            this.labBowl.TabIndex = 110;
            this.labBowl.Text = "[msg]";
            this.labBowl.TextAlign = ContentAlignment.TopCenter;
            this.labBowl.Click += new EventHandler(this.pbBowl_Click);
            // 
            // pbBowl
            // 
            this.pbBowl.BackColor = Color.Transparent;
            this.pbBowl.Cursor = Cursors.Hand;
            this.pbBowl.Image = ((Image)(resources.GetObject("pbBowl.Image")));
            this.pbBowl.InitialImage = null;
            this.pbBowl.Location = new Point(48, 12);
            this.pbBowl.Name = "pbBowl";
            this.pbBowl.Size = new Size(84, 69);
            this.pbBowl.SizeMode = PictureBoxSizeMode.Zoom;
            this.pbBowl.TabIndex = 109;
            this.pbBowl.TabStop = false;
            this.pbBowl.Click += new EventHandler(this.pbBowl_Click);
            // 
            // FrmTools
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(403, 327);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBoxCount);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labRing);
            this.Controls.Add(this.labClose);
            this.Controls.Add(this.pbtnClose);
            this.Controls.Add(this.pbtnRing);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmTools";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "工具箱";
            this.Load += new EventHandler(this.FrmTools_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbtnRing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTSecond)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbtnClose)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxCount.ResumeLayout(false);
            this.groupBoxCount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrint)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbBowl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Overwrites the countdown label texts with the State values, clears the message labels,
        /// and sets the bowl label and image from whether any note window is visible.
        /// </summary>
        private void FrmTools_Load(object sender, EventArgs e)
        {
            labBegin.Text = State.Begin;
            labReset.Text = State.Reset;
            labStop.Text = State.Stop;
            labMessage.Text = "";
            labWatch.Text = "";
            labBowl.Text = "";

            try
            {
                //判断便利贴是否为全部关闭状态
                foreach (FrmNote frmNote in AffairMain.IlstFrmNote)
                {
                    if (frmNote.Visible)
                    {
                        labBowl.Text = "快到碗里来";
                        // The path is relative to the current directory. A missing image throws,
                        // and the error is shown by the catch below.
                        pbBowl.Image = new Bitmap("image/note/bowl_empty.jpg");
                        // One visible note is enough to choose the "hide" state.
                        break;
                    }
                }
                // An empty label here means no visible note was found. The text set here is what
                // pbBowl_Click reads to choose between hiding and showing.
                if (labBowl.Text == "")
                {
                    labBowl.Text = "自由活动吧";
                    pbBowl.Image = new Bitmap("image/note/bowl_full.jpg");
                }
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }

        }

        /// <summary>
        /// Shared by the close picture and the cancel label.
        /// </summary>
        private void pbtnClose_Click(object sender, EventArgs e)
        {
            // Only asks when the countdown label is not at its start text, that is, while running
            // or paused.
            if (labBegin.Text != State.Begin)
            {
                // The default button is Cancel, so pressing Enter keeps the window and the
                // countdown.
                if (MessageBox.Show("退出会取消正在进行的倒计时,确定吗?", "确定退出?", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }
            }
            // PlayLooping keeps playing after the form closes unless stopped here.
            if (sndPlayer != null)
            {
                sndPlayer.Stop();
            }
            Close();
            //释放为空，便于重复打开
            AffairMain.frmTools = null;
        }

        #region//移动窗体

        /// <summary>
        /// Left at (0,0) until the first left press, and not reset after a drag, so later drags
        /// reuse the last press offset until a new press.
        /// </summary>
        Point mousePoint;//有关位置

        /// <summary>
        /// Stores the press position in pictureBox1's client coordinates, which FrmTools_MouseMove
        /// subtracts from the screen cursor position.
        /// </summary>
        private void FrmTools_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mousePoint.X = e.X;
                mousePoint.Y = e.Y;//当鼠标左键点击时，获得鼠标的位置
            }

        }

        private void FrmTools_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // (0,0) means no left press has been recorded yet, so the window is not jumped. A
                // press exactly on the top-left pixel is treated the same way.
                if (mousePoint.Y != 0 || mousePoint.X != 0)
                {
                    // pictureBox1 fills a borderless form from (0,0), so the press offset inside
                    // it equals the offset from the form's corner.
                    Top = Control.MousePosition.Y - mousePoint.Y;
                    Left = Control.MousePosition.X - mousePoint.X;//窗体所在的位置控制在鼠标所在的位置移动

                }
            }
        }

        #endregion//移动末端


        #region 倒计时

        /// <summary>
        /// dtCount is the absolute deadline. dtCPause is the moment of the last pause, read only
        /// when resuming.
        /// </summary>
        private DateTime dtCount;
        private DateTime dtCPause;

        /// <summary>
        /// Pause text means running, so it pauses. Continue text means paused, so it resumes. Any
        /// other text starts a new countdown from the two inputs.
        /// </summary>
        private void labBegin_Click(object sender, EventArgs e)
        {
            try
            {
                if (labBegin.Text == State.Pause)
                {
                    tCount.Enabled = false;
                    dtCPause = System.DateTime.Now;
                    labBegin.Text = State.Continue;
                }
                else if (labBegin.Text == State.Continue)
                {

                    // Pushes the deadline back by the paused time so the remaining time is kept.
                    // Deadline 10:00:30, paused at 10:00:10 and resumed at 10:00:25 gives
                    // 10:00:45, still 20 s left.
                    dtCount = dtCount.AddSeconds(DateDiff(dtCPause, System.DateTime.Now));
                    tCount.Enabled = true;
                    labBegin.Text = State.Pause;
                }
                else
                {
                    // Minutes allow up to 999 and seconds up to 9999. Seconds over 59 are simply
                    // added as they are.
                    if (numTMinute.Value == 0 && numTSecond.Value == 0)
                    {
                        // Thrown only so the catch below shows the message. tCount stays off and
                        // the label keeps its text.
                        throw (new ApplicationException("请先设置时间!"));
                    }
                    // For example, 1 minute and 75 seconds gives a deadline 135 s from now.
                    dtCount = System.DateTime.Now.AddMinutes(Convert.ToInt32(numTMinute.Value)).AddSeconds(Convert.ToInt32(numTSecond.Value));
                    tCount.Enabled = true;
                    labBegin.Text = State.Pause;
                }
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }


        }

        /// <summary>
        /// Fires every second while the countdown runs, paused or stopped countdowns disable it.
        /// </summary>
        private void tCount_Tick(object sender, EventArgs e)
        {
            try
            {
                int sec;
                // Past the deadline the timer keeps ticking, so Ring runs every second until the
                // bell is stopped. Setting and clearing TopMost each tick raises the window
                // without pinning it on top.
                if (System.DateTime.Now > dtCount)
                {
                    TopMost = true;
                    labMessage.Text = String.Format("倒计时: 还有 {0} 小时 {1} 分 {2} 秒,一共还有 {3} 秒", 0, 0, 0, 0);
                    Ring();
                    TopMost = false;
                }
                else
                {
                    // Whole seconds left, rounded to the nearest; for example, 3725 splits into 1
                    // h, 2 min, 5 s.
                    sec = Convert.ToInt32(DateDiff(System.DateTime.Now, dtCount));
                    labMessage.Text = String.Format("倒计时: 还有 {0} 小时 {1} 分 {2} 秒,一共还有 {3} 秒", sec / 3600,
                        sec % 3600 / 60, sec % 3600 % 60, sec);
                }
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }

        }

        /// <summary>
        /// Absolute difference in seconds, so the argument order does not matter.
        /// </summary>
        private double DateDiff(DateTime dt_small, DateTime dt_begin)
        {

            // The dates are compared as raw tick counts, so their DateTimeKind plays no part.
            TimeSpan ts1 = new TimeSpan(dt_small.Ticks);
            TimeSpan ts2 = new TimeSpan(dt_begin.Ticks);

            TimeSpan ts = ts1.Subtract(ts2).Duration();
            return ts.TotalSeconds;
        }

        /// <summary>
        /// Clears both inputs and ends the countdown the same way as the stop label.
        /// </summary>
        private void labReset_Click(object sender, EventArgs e)
        {
            numTMinute.Value = 0;
            numTSecond.Value = 0;
            StopCount();
        }

        /// <summary>
        /// Stops rather than pauses: Begin then reads the inputs again instead of continuing from
        /// dtCount.
        /// </summary>
        private void labStop_Click(object sender, EventArgs e)
        {
            StopCount();
        }

        /// <summary>
        /// Does not touch sndPlayer or IsRinging, so a bell that is already sounding keeps playing
        /// until pbtnRing_Click.
        /// </summary>
        private void StopCount()
        {
            // Going back to the start text is what lets pbtnClose_Click skip its confirmation.
            labBegin.Text = State.Begin;
            tCount.Enabled = false;
            labMessage.Text = "";

        }

        /// <summary>
        /// Number of tTime ticks left before the full-screen capture, with -1 meaning none pending.
        /// </summary>
        private int IntAllPrint = -1;

        /// <summary>
        /// tTime ticks every second for the form's whole life, and an IntAllPrint of -1 means no
        /// capture is pending. A delay of N captures on the (N+1)th tick. For example, 3 counts
        /// 3→2→1→0→-1 and shoots on the fourth tick, so the wait is N to N+1 seconds. Clicking
        /// again while a capture is pending restarts the count.
        /// </summary>
        private void tTime_Tick(object sender, EventArgs e)
        {
            //全屏截图延迟处理
            if (IntAllPrint >= 0)
            {
                IntAllPrint--;
                if (IntAllPrint < 0)
                {
                    try
                    {
                        // 对话框关闭后释放窗口与截取的位图
                        using (Bitmap objBmp = windowFullScreen())
                        using (FrmShowPrintScreen frmShow = new FrmShowPrintScreen(objBmp))
                        {
                            // ShowDialog runs its own message loop, so the timers keep ticking
                            // while it is open. IntAllPrint is already -1, so this handler does
                            // nothing on those ticks. The tool window is not hidden first, so it
                            // appears in the capture if it is on the primary screen.
                            frmShow.ShowDialog();
                        }
                    }
                    catch (Exception err)
                    {
                        MainFun.ShowMessage(this, err.Message);
                    }
                }
            }
        }

        #endregion//倒计时

        #region 秒表

        /// <summary>
        /// dtWatch is the effective start time, moved forward on each resume. dtPause is when the
        /// stopwatch was last paused.
        /// </summary>
        private DateTime dtWatch;
        private DateTime dtPause;

        private void tWatch_Tick(object sender, EventArgs e)
        {
            try
            {

                // Elapsed time in hundredths of a second, rounded. For example, 3725.678 s gives
                // 372568, shown as 1小时 2分 5.68秒, 一共 3725.68秒.
                double sec = Convert.ToInt32(DateDiff(dtWatch, System.DateTime.Now) * 100);
                labWatch.Text = String.Format("计时中: {0}小时 {1}分 {2}秒,一共 {3}秒",
                    (int)(sec / 100d / 3600d), (int)(sec / 100d % 3600d / 60d), (sec / 100d % 3600d % 60d).ToString("0.00"), (sec / 100d).ToString("0.00"));
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }

        }

        /// <summary>
        /// Uses the same three-way text check as labBegin_Click, but a fresh start simply takes the
        /// current time, with no input to check.
        /// </summary>
        private void labWBegin_Click(object sender, EventArgs e)
        {
            try
            {
                if (labWBegin.Text == State.Pause)
                {
                    tWatch.Enabled = false;
                    dtPause = System.DateTime.Now;
                    labWBegin.Text = State.Continue;
                }
                else if (labWBegin.Text == State.Continue)
                {
                    // Moves the start forward by the paused time so the paused span is not
                    // counted.
                    dtWatch = dtWatch.AddSeconds(DateDiff(dtPause, System.DateTime.Now));
                    tWatch.Enabled = true;
                    labWBegin.Text = State.Pause;
                }
                else
                {
                    // Start is taken as now, so the first tick shows the time elapsed since this
                    // click.
                    dtWatch = System.DateTime.Now;
                    tWatch.Enabled = true;
                    labWBegin.Text = State.Pause;
                }
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }

        }

        /// <summary>
        /// Works in any state. Stopping tWatch first means no tick can refill labWatch after it is
        /// cleared.
        /// </summary>
        private void labWReset_Click(object sender, EventArgs e)
        {
            labWBegin.Text = State.Begin;
            tWatch.Enabled = false;
            labWatch.Text = "";
        }
        #endregion

        /// <summary>
        /// 响铃
        /// </summary>
        private void Ring()
        {
            // Called on every tCount tick after the deadline, so the flash below repeats each
            // second while the sound is started once.
            Color color;

            // Ring is called on every tick after expiry; the flag makes the looping sound start
            // once rather than restart each second. The sound path is built from StartupPath,
            // while the images use paths relative to the current directory.
            if (!IsRinging)
            {
                // If PlayLooping throws, IsRinging stays false and the bell picture stays hidden,
                // so the next tick tries again.
                sndPlayer = new SoundPlayer(Application.StartupPath + "/image/bell_" + AffairSystemFacade.GlbUser.BellType + ".wav");
                sndPlayer.PlayLooping();
                pbtnRing.Visible = true;
                labRing.Visible = true;
                IsRinging = true;
            }

            // Second parity alternates bellLight0 and bellLight1 and green and red, giving a
            // one-second flash.
            Image objOldImage = pbtnRing.Image;
            pbtnRing.Image = new Bitmap("image/bellLight" + System.DateTime.Now.Second % 2 + ".jpg");
            // The old bitmap is disposed only after the PictureBox holds the new one, so it never
            // paints a disposed image.
            objOldImage.Dispose();
            if (System.DateTime.Now.Second % 2 == 0)
            {
                color = Color.Green;
            }
            else
            {
                color = Color.Red;
            }
            labMessage.ForeColor = color;
            groupBoxCount.ForeColor = color;
            labRing.ForeColor = color;
        }

        /// <summary>
        /// Shared by the bell picture and its label. It restores the green colours and the idle
        /// bell image before stopping the countdown.
        /// </summary>
        private void pbtnRing_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing the flag lets the next expiry start the sound again.
                IsRinging = false;
                pbtnRing.Visible = false;
                labRing.Visible = false;
                labMessage.ForeColor = Color.Green;
                labRing.ForeColor = Color.Green;
                groupBoxCount.ForeColor = Color.Green;
                Image objOldImage = pbtnRing.Image;
                pbtnRing.Image = new Bitmap("image/bellLight0.jpg");
                objOldImage.Dispose();
                if (sndPlayer != null)
                {
                    sndPlayer.Stop();
                }
                // Returns labBegin to its start text, so closing afterwards skips the
                // confirmation.
                StopCount();
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }

        }

        /// <summary>
        /// 显示便利贴
        /// </summary>
        private void pbBowl_Click(object sender, EventArgs e)
        {
            //为快到碗里来时，点击后全部收缩
            if (labBowl.Text == "快到碗里来")
            {
                // Only hides the notes; they stay in AffairMain.IlstFrmNote for the show branch.
                foreach (FrmNote frmNote in AffairMain.IlstFrmNote)
                {
                    frmNote.Hide();
                }
                labBowl.Text = "自由活动吧";
                pbBowl.Image = new Bitmap("image/note/bowl_full.jpg");
            }
            else
            {
                // Any text other than "快到碗里来" takes this branch, including the idle text set in
                // FrmTools_Load.
                MainFun.OpenAllNote();
                labBowl.Text = "快到碗里来";
                pbBowl.Image = new Bitmap("image/note/bowl_empty.jpg");
            }
        }

        /// <summary>
        /// 鼠标截图
        /// </summary>
        private void btnMousePrint_Click(object sender, EventArgs e)
        {
            // A new, non-modal capture window opens on every click, and this form keeps no
            // reference to it.
            FrmPrintScreen frmPrint = new FrmPrintScreen();
            frmPrint.Show();
        }

        /// <summary>
        /// 全屏截图
        /// </summary>
        private void btnAllPrint_Click(object sender, EventArgs e)
        {
            // tTime_Tick reads this as seconds.
            IntAllPrint = DBConvert.ToInt32(nudPrint.Value);
        }

    }
}
