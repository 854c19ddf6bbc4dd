/*
 * Tests for the tools form: countdown, stopwatch, full and dragged screen capture, and hiding
 * notes in the bowl. Each test gets a fresh database and a new FrmTools registered as
 * AffairMain.frmTools. Dispose closes that form and any notes. Dialogs are handled by arming
 * TestHelper.OnModal before the click that opens them. Timing checks rely on Pump intervals, so
 * the waits leave margin around the configured times.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AffairSystem.DataModel;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace AffairSystem.Tests
{
    /// <summary>
    /// 工具箱：倒计时、秒表、截图与便利贴收放
    /// </summary>
    public class ToolsTests : IDisposable
    {
        private FrmTools frmTools;

        public ToolsTests()
        {
            TestHelper.FreshDatabase();
            frmTools = new FrmTools();
            // The form is registered here because closing it is expected to clear this field
            // again.
            AffairMain.frmTools = frmTools;
        }

        public void Dispose()
        {
            frmTools.Dispose();
            // Notes are closed here so a note from one test cannot leak into the next.
            TestHelper.CloseNotes();
        }

        private T Find<T>(string strName) where T : Control
        {
            return TestHelper.Find<T>(frmTools, strName);
        }

        /// <summary>
        /// 屏幕上一块已知颜色的窗口
        /// </summary>
        private static Form ShowRedWindow()
        {
            Form frmRed = new Form();
            frmRed.BackColor = Color.Red;
            frmRed.FormBorderStyle = FormBorderStyle.None;
            frmRed.StartPosition = FormStartPosition.Manual;
            // The red window spans screen x 100..300 and y 100..250, and the capture tests read
            // pixels inside it.
            frmRed.Bounds = new Rectangle(100, 100, 200, 150);
            frmRed.Show();
            // Pumping gives the window time to paint before any capture.
            TestHelper.Pump(300);
            return frmRed;
        }

        [Fact]
        public void CountdownPauseKeepsTheRemainingTimeThenItRingsUntilStopped()
        {
            frmTools.Show();
            Label labBegin = Find<Label>("labBegin");
            PictureBox pbtnRing = Find<PictureBox>("pbtnRing");
            Find<NumericUpDown>("numTSecond").Value = 2;

            TestHelper.Click(labBegin);
            Assert.Equal("暂停!", labBegin.Text);
            // The second click pauses the countdown. It then waits 1.5 s paused and 1.1 s running,
            // 2.6 s in all, which is more than the 2 s set, so no ring proves that the paused time
            // did not count.
            TestHelper.Click(labBegin);
            Assert.Equal("继续!", labBegin.Text);
            TestHelper.Pump(1500);
            TestHelper.Click(labBegin);
            TestHelper.Pump(1100);
            Assert.False(pbtnRing.Visible);

            // After 2 more seconds, about 3.1 s of running time has passed, so the ring must now
            // be visible.
            TestHelper.Pump(2000);
            Assert.True(pbtnRing.Visible);
            Assert.True(Find<Label>("labRing").Visible);

            TestHelper.Click(Find<Label>("labRing"));
            TestHelper.Pump(1100);
            Assert.False(pbtnRing.Visible);
            Assert.Equal("开始!", labBegin.Text);
            Assert.Equal("", Find<Label>("labMessage").Text);
        }

        [Fact]
        public void CountdownWithoutATimeAsksForOneAndCloseAsksWhileItRuns()
        {
            frmTools.Show();
            Label labBegin = Find<Label>("labBegin");
            string strBox = null;
            // OnModal is armed first because the message box blocks Click until it closes; its
            // title is recorded for the check below.
            TestHelper.OnModal(delegate(Form objBox) { strBox = objBox.Text; objBox.Close(); });
            TestHelper.Click(labBegin);
            Assert.Equal("Yesss日历记事", strBox);
            Assert.Equal("开始!", labBegin.Text);

            Find<NumericUpDown>("numTMinute").Value = 1;
            TestHelper.Click(labBegin);
            // Cancelling the exit confirmation is expected to keep the tools form open while the
            // countdown runs.
            TestHelper.OnModal(delegate(Form objBox) { strBox = objBox.Text; objBox.DialogResult = DialogResult.Cancel; });
            TestHelper.Click(Find<Label>("labClose"));
            Assert.Equal("确定退出?", strBox);
            Assert.True(frmTools.Visible);

            // Once stopped, closing asks nothing, since no OnModal is armed, and the form clears
            // AffairMain.frmTools.
            TestHelper.Click(Find<Label>("labStop"));
            TestHelper.Click(Find<Label>("labClose"));
            Assert.False(frmTools.Visible);
            Assert.Null(AffairMain.frmTools);
        }

        [Fact]
        public void StopwatchCountsAndResetClearsIt()
        {
            frmTools.Show();
            Label labWatch = Find<Label>("labWatch");
            TestHelper.Click(Find<Label>("labWBegin"));
            TestHelper.Pump(300);
            Assert.StartsWith("计时中", labWatch.Text);

            TestHelper.Click(Find<Label>("labWReset"));
            TestHelper.Pump(300);
            Assert.Equal("", labWatch.Text);
            Assert.Equal("开始!", Find<Label>("labWBegin").Text);
        }

        [Fact]
        public void FullScreenCaptureShowsWhatIsOnTheScreen()
        {
            using (Form frmRed = ShowRedWindow())
            {
                frmTools.Show();
                Size objSize = Size.Empty;
                Color objColor = Color.Empty;
                TestHelper.OnModal(delegate(Form frmShow)
                {
                    Bitmap objBmp = (Bitmap)TestHelper.Find<PictureBox>(frmShow, "picImage").Image;
                    objSize = objBmp.Size;
                    // The point (200,175) lies inside the red window. The size check above
                    // confirms the image covers the whole primary screen.
                    objColor = objBmp.GetPixel(200, 175);
                    frmShow.Close();
                });
                TestHelper.Click(Find<Button>("btnAllPrint"));
                TestHelper.Pump(2500);

                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, objSize);
                Assert.Equal(Color.Red.ToArgb(), objColor.ToArgb());
            }
        }

        /// <summary>
        /// The subclass exposes FrmPrintScreen's protected mouse handlers so that a drag can be
        /// simulated.
        /// </summary>
        private class DragPrintScreen : FrmPrintScreen
        {
            public void Mouse(MouseButtons objButton, Point ptDown, Point ptUp)
            {
                OnMouseDown(new MouseEventArgs(objButton, 1, ptDown.X, ptDown.Y, 0));
                // The move to the end point comes before the release, as in a real drag.
                OnMouseMove(new MouseEventArgs(objButton, 1, ptUp.X, ptUp.Y, 0));
                OnMouseUp(new MouseEventArgs(objButton, 1, ptUp.X, ptUp.Y, 0));
            }
        }

        [Fact]
        public void MouseCaptureShowsTheDraggedPart()
        {
            using (Form frmRed = ShowRedWindow())
            using (Form frmBlue = ShowRedWindow())
            {
                frmBlue.BackColor = Color.Blue;
                // The blue window spans x 300..500, directly right of the red one, so a drag can
                // cross the boundary between them.
                frmBlue.Left = 300;
                TestHelper.Pump(300);
                DragPrintScreen frmPrint = new DragPrintScreen();
                frmPrint.Show();
                Bitmap objPart = null;
                TestHelper.OnModal(delegate(Form frmShow)
                {
                    objPart = (Bitmap)TestHelper.Find<PictureBox>(frmShow, "picImage").Image;
                    frmShow.Close();
                });
                // The drag runs up and to the left, from (350,240) to (250,200). A 100x40 image
                // shows the rectangle is normalized, and pixels (10,20) and (90,20) map to screen
                // (260,220), which is red, and (340,220), which is blue.
                frmPrint.Mouse(MouseButtons.Left, new Point(350, 240), new Point(250, 200));

                Assert.Equal(new Size(100, 40), objPart.Size);
                Assert.Equal(Color.Red.ToArgb(), objPart.GetPixel(10, 20).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), objPart.GetPixel(90, 20).ToArgb());
                Assert.True(frmPrint.IsDisposed);
            }
        }

        [Fact]
        public void MouseCaptureOfNoSizeTakesNothingAndRightButtonCloses()
        {
            DragPrintScreen frmPrint = new DragPrintScreen();
            frmPrint.Show();
            // The timer is kept so it can be stopped, because a zero-size drag should open no
            // dialog.
            Timer objTimer = TestHelper.OnModal(delegate(Form frmShow) { frmShow.Close(); });
            frmPrint.Mouse(MouseButtons.Left, new Point(50, 50), new Point(50, 50));
            TestHelper.Pump(300);
            objTimer.Stop();
            // The form staying visible shows that no capture was taken.
            Assert.True(frmPrint.Visible);

            // A right-button drag closes the capture form whatever its extent.
            frmPrint.Mouse(MouseButtons.Right, new Point(50, 50), new Point(90, 90));
            Assert.True(frmPrint.IsDisposed);
        }

        [Fact]
        public void BowlHidesAndShowsTheNotes()
        {
            Note objNote = new Note();
            objNote.backColor = "黄";
            objNote.fontSize = 9;
            FrmNote frmNote = new FrmNote(objNote);
            // The note is added to AffairMain.IlstFrmNote, the list the bowl toggles and
            // CloseNotes disposes.
            AffairMain.IlstFrmNote.Add(frmNote);
            frmNote.Show();
            frmTools.Show();
            Label labBowl = Find<Label>("labBowl");
            Assert.Equal("快到碗里来", labBowl.Text);

            // The picture hides the notes; clicking the label afterwards shows them again, and the
            // label text flips with each state.
            TestHelper.Click(Find<PictureBox>("pbBowl"));
            Assert.False(frmNote.Visible);
            Assert.Equal("自由活动吧", labBowl.Text);

            TestHelper.Click(labBowl);
            Assert.True(frmNote.Visible);
            Assert.Equal("快到碗里来", labBowl.Text);
        }
    }
}
