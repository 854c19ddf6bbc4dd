/*
 * Edits the style of one Note in place. The constructor copies the note's background name, ARGB
 * text colour, font size and font flags into the controls. OK writes them back into that same
 * object and closes with DialogResult.OK. Cancel leaves the note untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AffairSystem.DataModel;

namespace AffairSystem
{
    /// <summary>
    /// 便利贴样式设置窗口
    /// </summary>
    public class FrmNoteSetting : Form
    {
        /// <summary>
        /// 便利贴对象，确定后写入新的样式
        /// </summary>
        public Note TheNote;

        /// <summary>
        /// 选择的字体颜色(ARGB)
        /// </summary>
        private int intColor;

        private Label labBackColor;
        private ComboBox cboBackColor;
        private Label labColor;
        private Button btnColor;
        private Label labFontSize;
        private NumericUpDown nudFontSize;
        private CheckBox chkBold;
        private CheckBox chkItalic;
        private CheckBox chkUnderline;
        private Button btnOK;
        private Button btnCancel;
        private ColorDialog cdColor;

        public FrmNoteSetting(Note objNote)
        {
            InitializeComponent();
            MainFun.InitForm(Controls);
            TheNote = objNote;
            // If the stored name is not one of the seven items, nothing is selected and OK writes
            // back an empty Text.
            cboBackColor.SelectedItem = objNote.backColor;
            intColor = objNote.color;
            btnColor.BackColor = MainFun.GetColorByArgb(intColor);
            // The value must lie within the designed 1 to 72 range, or NumericUpDown throws
            // ArgumentOutOfRangeException.
            nudFontSize.Value = objNote.fontSize;
            chkBold.Checked = objNote.isBold;
            chkItalic.Checked = objNote.isItalic;
            chkUnderline.Checked = objNote.isUnderline;
        }

        private void InitializeComponent()
        {
            this.labBackColor = new Label();
            this.cboBackColor = new ComboBox();
            this.labColor = new Label();
            this.btnColor = new Button();
            this.labFontSize = new Label();
            this.nudFontSize = new NumericUpDown();
            this.chkBold = new CheckBox();
            this.chkItalic = new CheckBox();
            this.chkUnderline = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.cdColor = new ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).BeginInit();
            this.SuspendLayout();
            // 
            // labBackColor
            // 
            this.labBackColor.AutoSize = true;
            this.labBackColor.Location = new Point(20, 22);
            this.labBackColor.Name = "labBackColor";
            this.labBackColor.Text = "背景颜色:";
            // 
            // cboBackColor
            // 
            this.cboBackColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboBackColor.Items.AddRange(new object[] { "青", "蓝", "绿", "橙", "粉", "棕", "黄" });
            this.cboBackColor.Location = new Point(90, 18);
            this.cboBackColor.Name = "cboBackColor";
            this.cboBackColor.Size = new Size(120, 20);
            this.cboBackColor.TabIndex = 0;
            // 
            // labColor
            // 
            this.labColor.AutoSize = true;
            this.labColor.Location = new Point(20, 55);
            this.labColor.Name = "labColor";
            this.labColor.Text = "字体颜色:";
            // 
            // btnColor
            // 
            this.btnColor.FlatStyle = FlatStyle.Flat;
            this.btnColor.Location = new Point(90, 50);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new Size(120, 23);
            this.btnColor.TabIndex = 1;
            this.btnColor.Click += new EventHandler(this.btnColor_Click);
            // 
            // labFontSize
            // 
            this.labFontSize.AutoSize = true;
            this.labFontSize.Location = new Point(20, 88);
            this.labFontSize.Name = "labFontSize";
            this.labFontSize.Text = "字体大小:";
            // 
            // nudFontSize
            // 
            this.nudFontSize.Location = new Point(90, 84);
            this.nudFontSize.Maximum = new decimal(new int[] { 72, 0, 0, 0 });
            this.nudFontSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudFontSize.Name = "nudFontSize";
            this.nudFontSize.Size = new Size(120, 21);
            this.nudFontSize.TabIndex = 2;
            this.nudFontSize.Value = new decimal(new int[] { 9, 0, 0, 0 });
            // 
            // chkBold
            // 
            this.chkBold.AutoSize = true;
            this.chkBold.Location = new Point(20, 120);
            this.chkBold.Name = "chkBold";
            this.chkBold.TabIndex = 3;
            this.chkBold.Text = "粗体";
            // 
            // chkItalic
            // 
            this.chkItalic.AutoSize = true;
            this.chkItalic.Location = new Point(85, 120);
            this.chkItalic.Name = "chkItalic";
            this.chkItalic.TabIndex = 4;
            this.chkItalic.Text = "斜体";
            // 
            // chkUnderline
            // 
            this.chkUnderline.AutoSize = true;
            this.chkUnderline.Location = new Point(150, 120);
            this.chkUnderline.Name = "chkUnderline";
            this.chkUnderline.TabIndex = 5;
            this.chkUnderline.Text = "下划线";
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.Location = new Point(40, 158);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(130, 158);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            // 
            // FrmNoteSetting
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(240, 200);
            this.Controls.Add(this.labBackColor);
            this.Controls.Add(this.cboBackColor);
            this.Controls.Add(this.labColor);
            this.Controls.Add(this.btnColor);
            this.Controls.Add(this.labFontSize);
            this.Controls.Add(this.nudFontSize);
            this.Controls.Add(this.chkBold);
            this.Controls.Add(this.chkItalic);
            this.Controls.Add(this.chkUnderline);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNoteSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "便利贴设置";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 选择字体颜色
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            cdColor.Color = btnColor.BackColor;
            if (cdColor.ShowDialog() == DialogResult.OK)
            {
                // intColor changes only when the dialog is confirmed, so cancelling it keeps the
                // previous colour.
                intColor = cdColor.Color.ToArgb();
                btnColor.BackColor = cdColor.Color;
            }
        }

        /// <summary>
        /// 把设置写入便利贴对象
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            TheNote.backColor = cboBackColor.Text;
            TheNote.color = intColor;
            TheNote.fontSize = Convert.ToInt32(nudFontSize.Value);
            TheNote.isBold = chkBold.Checked;
            TheNote.isItalic = chkItalic.Checked;
            TheNote.isUnderline = chkUnderline.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
