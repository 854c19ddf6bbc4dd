/*
 * Shows one sticky note as a borderless, always-on-top window whose outline follows the opaque
 * pixels of a background bitmap. On load and after each style change, InitNote loads a bitmap
 * chosen by the note's color name into the hidden pictbox, and InitForm turns that bitmap into the
 * window's region, background and size. Edit mode lays txtMsg over labMsg, and saving copies the
 * text back into TheNote and persists every note through MainFun.SaveNote. Dragging works from the
 * form, the label and the picture through one shared mouse offset, and a timer docks the window
 * against the screen edges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using AffairSystem.DataModel;

namespace AffairSystem
{
    /// <summary>
    /// 便利贴窗口
    /// </summary>
    public class FrmNote : Form
    {
        /// <summary>
        /// 便利贴对象
        /// </summary>
        public Note TheNote;

        /// <summary>
        /// 窗口的移动
        /// </summary>
        private Point mousePoint = new Point();

        private PictureBox pb_close;
        /// <summary>
        /// Hidden at design time; it only holds the current background bitmap, which InitForm reads
        /// for the window shape and background and which InitNote replaces and disposes.
        /// </summary>
        private PictureBox pictbox;
        private PictureBox picSetting;
        private PictureBox pbEdit;
        private Label labMsg;
        private TextBox txtMsg;
        private Button btnHide;
        private ToolTip toolTip1;
        private Button btnSave;
        private Timer timer1;
        private IContainer components = null;

        /// <summary>
        /// 便利贴窗口
        /// </summary>
        public FrmNote(Note objNote)
        {
            // TheNote is only stored here; its text and style are applied in FrmNote_Load, so the
            // form shows designer defaults until it is first shown.
            InitializeComponent();
            TheNote = objNote;
            FormBorderStyle = FormBorderStyle.None;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_TOOLWINDOW = 0x80;
                // Holds the complement of the app-window bit, so ANDing clears that bit; ORing in
                // the tool-window bit then keeps the note off the taskbar and out of the Alt+Tab
                // list.
                const int WS_EX_APPWINDOW = ~0x40000;
                CreateParams cp = base.CreateParams;
                cp.ExStyle &= WS_EX_APPWINDOW;
                cp.ExStyle |= WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        /// <summary>
        /// PtInRect reads its first argument as a native RECT of left, top, right and bottom; a
        /// Rectangle has the same four-int layout, so callers put the right and bottom edges in its
        /// width and height slots.
        /// </summary>
        private class Win32API
        {
            [System.Runtime.InteropServices.DllImport("User32.dll")]
            public static extern bool PtInRect(ref Rectangle r, Point p);
        }

        private void FrmNote_Load(object sender, EventArgs e)
        {
            // The first InitForm shapes the window from the designer's default bitmap; InitNote
            // below swaps in the note's own bitmap and shapes the window again.
            InitForm();

            // The text box is laid exactly over the label and hidden, so pbEdit_Click can swap the
            // display for an editor in place.
            txtMsg.Width = labMsg.Width;
            txtMsg.Height = labMsg.Height;
            txtMsg.Location = labMsg.Location;
            txtMsg.Visible = false;
            btnHide.Visible = false;
            btnSave.Visible = false;

            labMsg.Text = TheNote.msg;
            InitNote(TheNote);
            // InitNote only styles labMsg, so the editor copies the label's font and color
            // afterwards; picSetting_Click repeats this for the same reason.
            txtMsg.Font = labMsg.Font;
            txtMsg.ForeColor = labMsg.ForeColor;
        }

        /// <summary>
        /// 根据Note对象产生便利贴
        /// </summary>
        private void InitNote(Note objNote)
        {
            // The flags accumulate, e.g. bold plus underline gives Bold|Underline.
            FontStyle fs = FontStyle.Regular;
            if (objNote.isBold) fs = fs | FontStyle.Bold;
            if (objNote.isItalic) fs = fs | FontStyle.Italic;
            if (objNote.isUnderline) fs = fs | FontStyle.Underline;

            labMsg.Font = new Font("宋体", objNote.fontSize, fs);
            labMsg.ForeColor = MainFun.GetColorByArgb(objNote.color);
            // The old bitmap is kept so it can be disposed only after the new one is in place and
            // InitForm no longer reads it.
            Image objOldImage = pictbox.Image;
            try
            {
                switch (objNote.backColor)
                {
                    case "青":
                        pictbox.Image = new Bitmap("image/note/tag_turquoise.jpg");
                        break;
                    case "蓝":
                        pictbox.Image = new Bitmap("image/note/tag_blue.jpg");
                        break;
                    case "绿":
                        pictbox.Image = new Bitmap("image/note/tag_green.jpg");
                        break;
                    case "橙":
                        pictbox.Image = new Bitmap("image/note/tag_orange.jpg");
                        break;
                    case "粉":
                        pictbox.Image = new Bitmap("image/note/tag_pink.jpg");
                        break;
                    case "棕":
                        pictbox.Image = new Bitmap("image/note/tag_brown.jpg");
                        break;
                    case "黄":
                        pictbox.Image = new Bitmap("image/note/tag_yellow.jpg");
                        break;
                    // An unknown color name leaves the previous bitmap in place and shows this
                    // message through the catch below, without reshaping the window.
                    default: throw new ApplicationException("设置背景出错");
                }
                // Reshapes the window to the new bitmap before the old one is released.
                InitForm();
                // 新图片已换上，释放旧图片并解除其文件占用
                objOldImage.Dispose();
            }
            catch (Exception ex)
            {
                MainFun.ShowMessage(this, ex.Message);
            }
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        private void InitForm()
        {
            // 为窗口设置AlphaBitmap格式的背景图片
            // 如果直接设置背景图片到Form上，则会出现条状透明区域，并且效果不佳
            // 拿取最后一个载入的图片进行Graphics Path解析
            Bitmap objBmp = (Bitmap)pictbox.Image;

            // Pixels with alpha at or below 10 count as transparent and are cut out of the window.
            System.Drawing.Drawing2D.GraphicsPath gp = GetNoneTransparentRegion(objBmp, 10);
            // The path can be disposed once the Region has been built from it.
            this.Region = new Region(gp);
            gp.Dispose();
            this.BackgroundImage = pictbox.Image;
            this.BackgroundImageLayout = ImageLayout.Zoom;
            FormBorderStyle = FormBorderStyle.None;
            // The window size follows the bitmap's pixel size, not the designer's ClientSize.
            this.Width = pictbox.Image.Width;
            this.Height = pictbox.Image.Height;
        }

        /// <summary>
        /// Builds the path row by row, turning each run of pixels with alpha above the threshold
        /// into a one-pixel-high rectangle. Example: a row with alphas 0, 255, 255, 0, 255 gives
        /// rectangles covering x 1–2 and x 4. GetPixel is called once per pixel, so the cost grows
        /// with the image area.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath GetNoneTransparentRegion(Bitmap img, byte alpha)
        {
            int nImageHeight = img.Height;
            int nImageWidth = img.Width;

            int nLeftBound;
            int nRightBound;

            System.Drawing.Drawing2D.GraphicsPath objGPath = new System.Drawing.Drawing2D.GraphicsPath();

            for (int vertical = 0; vertical < nImageHeight; vertical++)
            {
                for (int horizontal = 0; horizontal < nImageWidth; horizontal++)
                {
                    while (horizontal < nImageWidth && img.GetPixel(horizontal, vertical).A <= alpha) horizontal++;

                    nLeftBound = horizontal;

                    while (horizontal < nImageWidth && img.GetPixel(horizontal, vertical).A > alpha) horizontal++;

                    nRightBound = horizontal;
                    // When a row ends in transparent pixels, the last run is empty, and checking
                    // the pixel before horizontal rejects it; horizontal is at least 1 here
                    // because each pass advances it at least once. The loop's own increment then
                    // skips a pixel that is transparent or past the end.
                    if (img.GetPixel(horizontal - 1, vertical).A > alpha)
                    {
                        objGPath.AddRectangle(new Rectangle(nLeftBound, vertical, nRightBound - nLeftBound, 1));
                    }
                }
            }
            return objGPath;
        }

        /// <summary>
        /// Records where the left button went down, as an offset from the form's top-left corner.
        /// </summary>
        private void FrmNote_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int DeltaX = 0;
                int DeltaY = 0;
                // Events from labMsg or pictbox arrive in that control's coordinates, so its
                // Location is added; e.g. a press at (10, 5) on labMsg at (6, 49) stores (16, 54).
                if (!(sender is Form))
                {
                    Control p = sender as Control;
                    DeltaX = p.Location.X;
                    DeltaY = p.Location.Y;
                }
                mousePoint.X = e.X + DeltaX;
                mousePoint.Y = e.Y + DeltaY;
            }
        }

        private void FrmNote_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // An offset of (0, 0) is read as no press recorded, so a drag that starts on the
                // form's exact corner pixel is ignored.
                if (mousePoint.Y != 0 || mousePoint.X != 0)
                {
                    // Keeps the grabbed point under the cursor: with offset (16, 54) and the
                    // cursor at (500, 300), the window moves to left 484, top 246.
                    this.Top = Control.MousePosition.Y - mousePoint.Y;
                    this.Left = Control.MousePosition.X - mousePoint.X;
                }
            }
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            // btnSave_Click ignores its arguments, so nulls are fine here; leaving edit mode saves
            // the text before the window hides.
            btnSave_Click(null, null);
            // Pulls the window 10 pixels inside the primary working area if it sits past the left,
            // top or right edge, so it reappears in view when shown again.
            if (this.Left < 0) this.Left = 10;
            if (this.Top < 0) this.Top = 10;
            if (this.Left + this.Width > Screen.PrimaryScreen.WorkingArea.Width)
                this.Left = Screen.PrimaryScreen.WorkingArea.Width - this.Width - 10;
            this.Hide();
        }

        private void pb_close_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定删除该便利贴?", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Matches by id rather than by reference, and breaks right after Remove so the
                // enumeration does not continue over the changed list.
                foreach (FrmNote objFrm in AffairMain.IlstFrmNote)
                {
                    if (objFrm.TheNote.id == this.TheNote.id)
                    {
                        AffairMain.IlstFrmNote.Remove(objFrm);
                        // Saving after the removal writes out the list without this note.
                        MainFun.SaveNote();
                        objFrm.Close();
                        break;
                    }
                }
            }
        }

        private void picSetting_Click(object sender, EventArgs e)
        {
            try
            {
                FrmNoteSetting objFrmSetting = new FrmNoteSetting(this.TheNote);
                objFrmSetting.ShowDialog();
                // The dialog's note replaces the current one and is saved and re-rendered whatever
                // the dialog returns; an exception from the dialog or the rendering is shown as a
                // message.
                this.TheNote = objFrmSetting.TheNote;
                MainFun.SaveNote();
                InitNote(this.TheNote);
                txtMsg.Font = labMsg.Font;
                txtMsg.ForeColor = labMsg.ForeColor;
            }
            catch (Exception ex)
            {
                MainFun.ShowMessage(this, ex.Message);
            }
        }

        private void pbEdit_Click(object sender, EventArgs e)
        {
            // Enters edit mode: the editor takes the label's text, the edit and setting icons give
            // way to the hide and save buttons, and the caret moves to the end of the text.
            txtMsg.Text = labMsg.Text;
            txtMsg.Visible = true;
            btnHide.Visible = true;
            btnSave.Visible = true;
            picSetting.Visible = false;
            pbEdit.Visible = false;
            txtMsg.Focus();
            txtMsg.Select(txtMsg.Text.Length, 0);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            labMsg.Text = txtMsg.Text;
            txtMsg.Visible = false;
            btnHide.Visible = false;
            btnSave.Visible = false;
            picSetting.Visible = true;
            pbEdit.Visible = true;

            // SaveNote serializes the whole list, so every open note is written out, not just this
            // one.
            this.TheNote.msg = this.txtMsg.Text;
            MainFun.SaveNote();
        }

        /// <summary>
        /// 判断便利贴是否超出可见区域，自动修正
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The rules are tried in order and only the first match is applied. The window slides
            // back into view when the cursor is inside r, and tucks away when it is near an edge
            // and the cursor is outside r.
            Point p = new Point(Control.MousePosition.X, Control.MousePosition.Y);
            Rectangle r = new Rectangle(this.Left, this.Top, this.Left + this.Width, this.Top + this.Height);
            if (this.Top < 0 && Win32API.PtInRect(ref r, p))
            {
                this.Top = 0;
            }
            else if (this.Top > -5 && this.Top < 5 && !Win32API.PtInRect(ref r, p))
            {
                // Leaves a 5-pixel strip visible: a 191-pixel-high note moves to top -186.
                this.Top = 5 - this.Height;
            }
            else if (this.Left < 0 && Win32API.PtInRect(ref r, p))
            {
                this.Left = 0;
            }
            else if (this.Left > -5 && this.Left < 5 && !Win32API.PtInRect(ref r, p))
            {
                // Same for the left edge: a 187-pixel-wide note moves to left -182.
                this.Left = 5 - this.Width;
            }
            else if (this.Left + this.Width > Screen.PrimaryScreen.WorkingArea.Width && Win32API.PtInRect(ref r, p))
            {
                // Brings a note that sticks out on the right fully back inside the working area.
                this.Left = Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            }
            else if (this.Left + this.Width > Screen.PrimaryScreen.WorkingArea.Width - 5 && this.Left + this.Width < Screen.PrimaryScreen.WorkingArea.Width + 5)
            {
                if (!Win32API.PtInRect(ref r, p))
                {
                    // Tucks the note behind the right edge, leaving 5 pixels showing.
                    this.Left = Screen.PrimaryScreen.WorkingArea.Width - 5;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pictbox and labMsg send their mouse events to the same drag handlers as the form, and
        /// the timer is enabled at construction, so docking runs for every note window.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNote));
            this.pb_close = new System.Windows.Forms.PictureBox();
            this.pictbox = new System.Windows.Forms.PictureBox();
            this.picSetting = new System.Windows.Forms.PictureBox();
            this.pbEdit = new System.Windows.Forms.PictureBox();
            this.labMsg = new System.Windows.Forms.Label();
            this.txtMsg = new System.Windows.Forms.TextBox();
            this.btnHide = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnSave = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pb_close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // pb_close
            // 
            this.pb_close.BackColor = System.Drawing.Color.Transparent;
            this.pb_close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pb_close.Image = ((System.Drawing.Image)(resources.GetObject("pb_close.Image")));
            this.pb_close.Location = new System.Drawing.Point(162, 2);
            this.pb_close.Name = "pb_close";
            this.pb_close.Size = new System.Drawing.Size(12, 15);
            this.pb_close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pb_close.TabIndex = 27;
            this.pb_close.TabStop = false;
            this.toolTip1.SetToolTip(this.pb_close, "删除便利贴");
            this.pb_close.Click += new System.EventHandler(this.pb_close_Click);
            // 
            // pictbox
            // 
            this.pictbox.BackColor = System.Drawing.Color.Transparent;
            this.pictbox.Image = ((System.Drawing.Image)(resources.GetObject("pictbox.Image")));
            this.pictbox.Location = new System.Drawing.Point(0, 0);
            this.pictbox.Name = "pictbox";
            this.pictbox.Size = new System.Drawing.Size(187, 191);
            this.pictbox.TabIndex = 28;
            this.pictbox.TabStop = false;
            this.pictbox.Visible = false;
            this.pictbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmNote_MouseMove);
            this.pictbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmNote_MouseDown);
            // 
            // picSetting
            // 
            this.picSetting.BackColor = System.Drawing.Color.Transparent;
            this.picSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSetting.Image = ((System.Drawing.Image)(resources.GetObject("picSetting.Image")));
            this.picSetting.Location = new System.Drawing.Point(65, 0);
            this.picSetting.Name = "picSetting";
            this.picSetting.Size = new System.Drawing.Size(50, 42);
            this.picSetting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSetting.TabIndex = 29;
            this.picSetting.TabStop = false;
            this.toolTip1.SetToolTip(this.picSetting, "设置便利贴样式");
            this.picSetting.Click += new System.EventHandler(this.picSetting_Click);
            // 
            // pbEdit
            // 
            this.pbEdit.BackColor = System.Drawing.Color.Transparent;
            this.pbEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbEdit.Image = ((System.Drawing.Image)(resources.GetObject("pbEdit.Image")));
            this.pbEdit.Location = new System.Drawing.Point(8, -12);
            this.pbEdit.Name = "pbEdit";
            this.pbEdit.Size = new System.Drawing.Size(31, 52);
            this.pbEdit.TabIndex = 30;
            this.pbEdit.TabStop = false;
            this.toolTip1.SetToolTip(this.pbEdit, "编辑便利贴");
            this.pbEdit.Click += new System.EventHandler(this.pbEdit_Click);
            // 
            // labMsg
            // 
            this.labMsg.BackColor = System.Drawing.Color.Transparent;
            this.labMsg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labMsg.ForeColor = System.Drawing.Color.Red;
            this.labMsg.Location = new System.Drawing.Point(6, 49);
            this.labMsg.Name = "labMsg";
            this.labMsg.Size = new System.Drawing.Size(168, 126);
            this.labMsg.TabIndex = 32;
            this.labMsg.Text = "[msg]";
            this.labMsg.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmNote_MouseMove);
            this.labMsg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmNote_MouseDown);
            // 
            // txtMsg
            // 
            this.txtMsg.Location = new System.Drawing.Point(15, 75);
            this.txtMsg.Multiline = true;
            this.txtMsg.Name = "txtMsg";
            this.txtMsg.Size = new System.Drawing.Size(100, 21);
            this.txtMsg.TabIndex = 33;
            // 
            // btnHide
            // 
            this.btnHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHide.Location = new System.Drawing.Point(16, 14);
            this.btnHide.Name = "btnHide";
            this.btnHide.Size = new System.Drawing.Size(69, 23);
            this.btnHide.TabIndex = 34;
            this.btnHide.Text = "隐藏";
            this.btnHide.UseVisualStyleBackColor = true;
            this.btnHide.Click += new System.EventHandler(this.btnHide_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.YellowGreen;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Location = new System.Drawing.Point(95, 14);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(69, 23);
            this.btnSave.TabIndex = 35;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmNote
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(181, 212);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnHide);
            this.Controls.Add(this.txtMsg);
            this.Controls.Add(this.labMsg);
            this.Controls.Add(this.pbEdit);
            this.Controls.Add(this.picSetting);
            this.Controls.Add(this.pb_close);
            this.Controls.Add(this.pictbox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNote";
            this.ShowInTaskbar = false;
            this.Text = "便利贴";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmNote_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmNote_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmNote_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.pb_close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
