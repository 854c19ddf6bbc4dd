/*
 * Shows a cropped bitmap at full size in an auto-sized PictureBox inside a scrolling panel, and
 * saves it to a file the user picks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace AffairSystem
{
    /// <summary>
    /// 截图预览与保存窗口
    /// </summary>
    public class FrmShowPrintScreen : Form
    {
        private Panel panTop;
        private Button btnSave;
        private Panel panImage;
        private PictureBox picImage;
        private SaveFileDialog sfdImage;

        public FrmShowPrintScreen(Bitmap objBmp)
        {
            InitializeComponent();
            MainFun.InitForm(Controls);
            picImage.Image = objBmp;
        }

        private void InitializeComponent()
        {
            this.panTop = new Panel();
            this.btnSave = new Button();
            this.panImage = new Panel();
            this.picImage = new PictureBox();
            this.sfdImage = new SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
            this.panTop.SuspendLayout();
            this.panImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.btnSave);
            this.panTop.Dock = DockStyle.Top;
            this.panTop.Name = "panTop";
            this.panTop.Size = new Size(800, 36);
            // 
            // btnSave
            // 
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Location = new Point(8, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 25);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // panImage
            // 
            this.panImage.AutoScroll = true;
            this.panImage.Controls.Add(this.picImage);
            this.panImage.Dock = DockStyle.Fill;
            this.panImage.Name = "panImage";
            // 
            // picImage
            // 
            this.picImage.Location = new Point(0, 0);
            this.picImage.Name = "picImage";
            this.picImage.SizeMode = PictureBoxSizeMode.AutoSize;
            // 
            // sfdImage
            // 
            this.sfdImage.Filter = "PNG图片|*.png|JPEG图片|*.jpg;*.jpeg|BMP图片|*.bmp";
            this.sfdImage.FileName = "截图.png";
            // 
            // FrmShowPrintScreen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.panImage);
            this.Controls.Add(this.panTop);
            this.Name = "FrmShowPrintScreen";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "截图";
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
            this.panTop.ResumeLayout(false);
            this.panImage.ResumeLayout(false);
            this.panImage.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 按文件的扩展名保存为PNG、JPEG或BMP
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (sfdImage.ShowDialog() != DialogResult.OK) return;
            try
            {
                ImageFormat objFormat = ImageFormat.Png;
                // The extension is lower-cased, so "SHOT.JPG" saves as JPEG; any other extension,
                // or none, keeps PNG.
                string strExt = Path.GetExtension(sfdImage.FileName).ToLower();
                if (strExt == ".jpg" || strExt == ".jpeg")
                    objFormat = ImageFormat.Jpeg;
                else if (strExt == ".bmp")
                    objFormat = ImageFormat.Bmp;
                // A failed save shows its message and leaves the preview open.
                picImage.Image.Save(sfdImage.FileName, objFormat);
            }
            catch (Exception err)
            {
                MainFun.ShowMessage(this, err.Message);
            }
        }
    }
}
