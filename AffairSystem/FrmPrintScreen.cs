/*
 * Lets the user cut a region out of a screen snapshot. The constructor freezes the screen into
 * bmpScreen and shows it as a borderless topmost backdrop over the primary screen. A left drag
 * tracks a red rectangle. Releasing crops that region, shows it in FrmShowPrintScreen and then
 * closes; Esc or a right click closes without capturing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AffairSystem
{
    /// <summary>
    /// 鼠标截图：在全屏图像上拖出矩形，截取其中部分
    /// </summary>
    public class FrmPrintScreen : Form
    {
        /// <summary>
        /// 打开时的全屏图像
        /// </summary>
        private Bitmap bmpScreen;

        /// <summary>
        /// 拖动的起点
        /// </summary>
        private Point ptBegin;

        /// <summary>
        /// 选中的矩形
        /// </summary>
        private Rectangle rectSelect = Rectangle.Empty;

        private bool isDraging = false;

        public FrmPrintScreen()
        {
            InitializeComponent();
            bmpScreen = FrmTools.windowFullScreen();
            BackgroundImage = bmpScreen;
            Bounds = Screen.PrimaryScreen.Bounds;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FrmPrintScreen
            // 
            this.Cursor = Cursors.Cross;
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "FrmPrintScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "鼠标截图";
            this.TopMost = true;
            this.KeyDown += new KeyEventHandler(this.FrmPrintScreen_KeyDown);
            this.MouseDown += new MouseEventHandler(this.FrmPrintScreen_MouseDown);
            this.MouseMove += new MouseEventHandler(this.FrmPrintScreen_MouseMove);
            this.MouseUp += new MouseEventHandler(this.FrmPrintScreen_MouseUp);
            this.Paint += new PaintEventHandler(this.FrmPrintScreen_Paint);
            this.ResumeLayout(false);
        }

        private void FrmPrintScreen_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Close();
        }

        private void FrmPrintScreen_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDraging = true;
                ptBegin = e.Location;
                rectSelect = Rectangle.Empty;
            }
            else if (e.Button == MouseButtons.Right)
            {
                Close();
            }
        }

        private void FrmPrintScreen_MouseMove(object sender, MouseEventArgs e)
        {
            // Min and Abs handle any drag direction: from (100,50) to (40,80) gives X 40, Y 50,
            // width 60, height 30; intersecting with the bitmap bounds trims any part dragged past
            // the image.
            if (isDraging)
            {
                // 矩形限制在截图范围内
                rectSelect = Rectangle.Intersect(new Rectangle(Math.Min(ptBegin.X, e.X), Math.Min(ptBegin.Y, e.Y),
                    Math.Abs(e.X - ptBegin.X), Math.Abs(e.Y - ptBegin.Y)), new Rectangle(Point.Empty, bmpScreen.Size));
                Invalidate();
            }
        }

        /// <summary>
        /// 松开左键时截取选中部分并显示，没有大小的矩形不截取
        /// </summary>
        private void FrmPrintScreen_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || !isDraging) return;
            // 以松开的位置确定矩形
            FrmPrintScreen_MouseMove(sender, e);
            // Cleared only after the call above, because FrmPrintScreen_MouseMove ignores input
            // once isDraging is false.
            isDraging = false;
            // A click without dragging gives a zero-sized rectangle, so nothing is cropped and the
            // form stays open.
            if (rectSelect.Width > 0 && rectSelect.Height > 0)
            {
                Bitmap objBmp = bmpScreen.Clone(rectSelect, bmpScreen.PixelFormat);
                // Hidden so the topmost backdrop does not cover the modal preview; Close runs only
                // after the preview is dismissed.
                Hide();
                FrmShowPrintScreen frmShow = new FrmShowPrintScreen(objBmp);
                frmShow.ShowDialog();
                Close();
            }
        }

        private void FrmPrintScreen_Paint(object sender, PaintEventArgs e)
        {
            if (rectSelect.Width > 0 && rectSelect.Height > 0)
            {
                e.Graphics.DrawRectangle(Pens.Red, rectSelect);
            }
        }
    }
}
