/*
 * Runs the main window once a user is logged in. On load it puts the user's name in the title,
 * wraps each stored note in a FrmNote kept in the shared static list, lets MainFun open them all
 * and then lists the user's affairs for today. A timer hands bell checks to MainFun every minute.
 * The two buttons open either a new blank note or the single shared tools window. IlstFrmNote and
 * frmTools are static, so other forms reach the same open windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AffairSystem.Common;
using AffairSystem.DataModel;

namespace AffairSystem
{
    /// <summary>
    /// 主窗口：今日安排、便利贴、工具箱与定时响铃
    /// </summary>
    public class AffairMain : Form
    {
        /// <summary>
        /// 已打开的便利贴窗口
        /// </summary>
        public static IList<FrmNote> IlstFrmNote = new List<FrmNote>();

        /// <summary>
        /// 工具箱窗口，关闭后为null
        /// </summary>
        public static FrmTools frmTools;

        private System.ComponentModel.IContainer components = null;
        private Label labToday;
        private Panel panAffair;
        private Button btnNewNote;
        private Button btnTools;
        /// <summary>
        /// Enabled in InitializeComponent with a 60000 ms interval, so checks run once a minute
        /// from creation rather than at once.
        /// </summary>
        private Timer tBell;

        public AffairMain()
        {
            InitializeComponent();
            MainFun.InitForm(Controls);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labToday = new Label();
            this.panAffair = new Panel();
            this.btnNewNote = new Button();
            this.btnTools = new Button();
            this.tBell = new Timer(this.components);
            this.SuspendLayout();
            // 
            // labToday
            // 
            this.labToday.AutoSize = true;
            this.labToday.Font = new Font("宋体", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labToday.ForeColor = Color.Green;
            this.labToday.Location = new Point(12, 12);
            this.labToday.Name = "labToday";
            this.labToday.Text = "今日安排";
            // 
            // panAffair
            // 
            this.panAffair.AutoScroll = true;
            this.panAffair.BackColor = Color.White;
            this.panAffair.BorderStyle = BorderStyle.FixedSingle;
            this.panAffair.Location = new Point(12, 36);
            this.panAffair.Name = "panAffair";
            this.panAffair.Size = new Size(276, 330);
            // 
            // btnNewNote
            // 
            this.btnNewNote.FlatStyle = FlatStyle.Flat;
            this.btnNewNote.Location = new Point(12, 378);
            this.btnNewNote.Name = "btnNewNote";
            this.btnNewNote.Size = new Size(100, 28);
            this.btnNewNote.TabIndex = 0;
            this.btnNewNote.Text = "新建便利贴";
            this.btnNewNote.Click += new EventHandler(this.btnNewNote_Click);
            // 
            // btnTools
            // 
            this.btnTools.FlatStyle = FlatStyle.Flat;
            this.btnTools.Location = new Point(188, 378);
            this.btnTools.Name = "btnTools";
            this.btnTools.Size = new Size(100, 28);
            this.btnTools.TabIndex = 1;
            this.btnTools.Text = "工具箱";
            this.btnTools.Click += new EventHandler(this.btnTools_Click);
            // 
            // tBell
            // 
            this.tBell.Enabled = true;
            this.tBell.Interval = 60000;
            this.tBell.Tick += new EventHandler(this.tBell_Tick);
            // 
            // AffairMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Honeydew;
            this.ClientSize = new Size(300, 420);
            this.Controls.Add(this.labToday);
            this.Controls.Add(this.panAffair);
            this.Controls.Add(this.btnNewNote);
            this.Controls.Add(this.btnTools);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AffairMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Yesss日历记事";
            this.Load += new EventHandler(this.AffairMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void AffairMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Reads AffairSystemFacade.GlbUser, so the login must have set it first; if any
                // step here throws, the later steps are skipped and only the message is shown.
                Text = "Yesss日历记事 - " + AffairSystemFacade.GlbUser.UserName;
                foreach (Note objNote in MainFun.GetNoteList())
                {
                    IlstFrmNote.Add(new FrmNote(objNote));
                }
                MainFun.OpenAllNote();
                ShowTodayAffair();
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }
        }

        /// <summary>
        /// 在面板中列出当前用户今天的安排
        /// </summary>
        private void ShowTodayAffair()
        {
            IList<M_Condition> ilstCondition = new List<M_Condition>();
            ilstCondition.Add(new M_Condition("a.CreateUser", AffairSystemFacade.GlbUser.UserID));
            // The range runs from midnight today to 23:59:59 (next midnight minus one second),
            // restricted to rows whose CreateUser is the current UserID and sorted by BeginTime.
            IList<Affair> ilstAffair = AffairSystemFacade.GetFacade().GetIDBAffairManager().GetAffairList(ilstCondition, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), "order by BeginTime");
            foreach (Affair objAffair in ilstAffair)
            {
                Label objLabel = new Label();
                objLabel.Text = objAffair.BeginTime + " " + objAffair.AffairName;
                // Computed before this label joins the panel, so it depends only on the controls
                // already there.
                objLabel.Top = MainFun.GetTopByPanel(panAffair);
                objLabel.Width = panAffair.ClientSize.Width;
                MainFun.SetLabelStyle(objAffair, objLabel);
                panAffair.Controls.Add(objLabel);
                // Each affair adds two controls: the label and whatever MainFun.CreateFace builds
                // from the affair and that label.
                panAffair.Controls.Add(MainFun.CreateFace(objAffair, objLabel));
            }
        }

        /// <summary>
        /// 每分钟检查一次需要响铃的安排
        /// </summary>
        private void tBell_Tick(object sender, EventArgs e)
        {
            try
            {
                MainFun.CheckBell();
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }
        }

        private void btnTools_Click(object sender, EventArgs e)
        {
            // One tools window is reused; Show plus Activate brings an open instance to the front
            // instead of making a second one.
            if (frmTools == null)
            {
                frmTools = new FrmTools();
            }
            frmTools.Show();
            frmTools.Activate();
        }

        /// <summary>
        /// 新建便利贴
        /// </summary>
        private void btnNewNote_Click(object sender, EventArgs e)
        {
            try
            {
                Note objNote = new Note();
                objNote.id = Guid.NewGuid().ToString();
                objNote.backColor = "黄";
                objNote.color = Color.Black.ToArgb();
                objNote.fontSize = 9;
                objNote.msg = "";
                FrmNote objFrm = new FrmNote(objNote);
                // The window joins the shared list before MainFun.SaveNote runs and before it is
                // shown.
                IlstFrmNote.Add(objFrm);
                MainFun.SaveNote();
                objFrm.Show();
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }
        }
    }
}
