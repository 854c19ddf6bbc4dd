/*
 * Serves two modal jobs, picked by the MessageType passed in. In Login mode, OK checks the name
 * and password through the user manager, loads the full user into AffairSystemFacade.GlbUser,
 * saves the login time and closes with DialogResult.Yes. In Belling mode, the load handler hides
 * the login fields, shows the affair whose id came in as the string argument and loops the user's
 * bell sound until the form closes; OK then returns DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using AffairSystem.Common;
using AffairSystem.DataModel;
using AffairSystem.Interface;

namespace AffairSystem
{
    /// <summary>
    /// 消息窗口：用户登录与安排响铃提醒
    /// </summary>
    public class FrmMessage : Form
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public enum MessageType
        {
            /// <summary>
            /// 登录
            /// </summary>
            Login,

            /// <summary>
            /// 安排响铃提醒
            /// </summary>
            Belling
        }

        private Label labUserID;
        private TextBox txtUserID;
        private Label labPassWord;
        private TextBox txtPassWord;
        private Label labMsg;
        private Button btnOK;
        private Button btnCancel;
        private SoundPlayer sndPlayer;
        private MessageType msgType;

        /// <summary>
        /// 响铃提醒的安排编号
        /// </summary>
        private string strAffairId;

        public FrmMessage(MessageType messageType)
            : this(messageType, "")
        {
        }

        public FrmMessage(MessageType messageType, string strMsg)
        {
            InitializeComponent();
            MainFun.InitForm(Controls);
            msgType = messageType;
            // Read only in Belling mode, where it must be the affair id as digits; the
            // one-argument constructor passes "".
            strAffairId = strMsg;
        }

        private void InitializeComponent()
        {
            this.labUserID = new Label();
            this.txtUserID = new TextBox();
            this.labPassWord = new Label();
            this.txtPassWord = new TextBox();
            this.labMsg = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labUserID
            // 
            this.labUserID.AutoSize = true;
            this.labUserID.Location = new Point(30, 25);
            this.labUserID.Name = "labUserID";
            this.labUserID.Text = "用户名:";
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new Point(90, 22);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new Size(150, 21);
            this.txtUserID.TabIndex = 0;
            // 
            // labPassWord
            // 
            this.labPassWord.AutoSize = true;
            this.labPassWord.Location = new Point(30, 60);
            this.labPassWord.Name = "labPassWord";
            this.labPassWord.Text = "密  码:";
            // 
            // txtPassWord
            // 
            this.txtPassWord.Location = new Point(90, 57);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new Size(150, 21);
            this.txtPassWord.TabIndex = 1;
            // 
            // labMsg
            // 
            this.labMsg.Font = new Font("宋体", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.labMsg.ForeColor = Color.Green;
            this.labMsg.Location = new Point(12, 12);
            this.labMsg.Name = "labMsg";
            this.labMsg.Size = new Size(256, 80);
            this.labMsg.Visible = false;
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.Location = new Point(60, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "登录";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(150, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            // 
            // FrmMessage
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(280, 140);
            this.Controls.Add(this.labUserID);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.labPassWord);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.labMsg);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMessage";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Yesss日历记事 - 登录";
            this.Load += new EventHandler(this.FrmMessage_Load);
            this.FormClosed += new FormClosedEventHandler(this.FrmMessage_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void FrmMessage_Load(object sender, EventArgs e)
        {
            if (msgType == MessageType.Belling)
            {
                labUserID.Visible = false;
                txtUserID.Visible = false;
                labPassWord.Visible = false;
                txtPassWord.Visible = false;
                btnCancel.Visible = false;
                // With the designed 280-wide client area and 75-wide button, Left = (280 - 75) / 2
                // = 102 after integer division.
                btnOK.Left = (ClientSize.Width - btnOK.Width) / 2;
                btnOK.Text = "确定";
                labMsg.Visible = true;
                Text = "Yesss日历记事 - 安排提醒";
                TopMost = true;
                try
                {
                    // A non-numeric id makes Convert.ToInt32 throw; the catch shows the message,
                    // and no sound starts.
                    Affair objAffair = AffairSystemFacade.GetFacade().GetIDBAffairManager().GetAffair(Convert.ToInt32(strAffairId));
                    labMsg.Text = objAffair.BeginTime + "  " + objAffair.AffairName + "\r\n\r\n" + objAffair.Detail;
                    // 循环播放用户的铃声，直到窗口关闭
                    sndPlayer = new SoundPlayer(Application.StartupPath + "/image/bell_" + AffairSystemFacade.GlbUser.BellType + ".wav");
                    sndPlayer.PlayLooping();
                }
                catch (Exception err)
                {
                    MainFun.ShowMessage(this, err.Message);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (msgType == MessageType.Belling)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            try
            {
                User objUser = new User();
                objUser.UserID = txtUserID.Text.Trim();
                objUser.PassWord = txtPassWord.Text;
                IDBUserManager objIDB = AffairSystemFacade.GetFacade().GetIDBUserManager();
                // GlbUser gets the stored record from GetUser, not objUser, so it carries fields
                // such as UserName and BellType that other forms read.
                if (objIDB.Login(objUser))
                {
                    AffairSystemFacade.GlbUser = objIDB.GetUser(objUser.UserID);
                    AffairSystemFacade.GlbUser.LastLogin = DateTime.Now;
                    objIDB.UpdateLoginInfo(AffairSystemFacade.GlbUser);
                    DialogResult = DialogResult.Yes;
                }
                else
                {
                    MainFun.ShowMessage(this, "用户名或密码错误");
                }
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }
        }

        private void FrmMessage_FormClosed(object sender, FormClosedEventArgs e)
        {
            // sndPlayer is created only in Belling mode after the affair loads, so it may be null
            // here.
            if (sndPlayer != null)
            {
                sndPlayer.Stop();
            }
        }
    }
}
