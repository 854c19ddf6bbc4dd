/*
 * Drives the login dialog and the bell check through their real windows. TestHelper.OnModal
 * registers a handler for a modal form, which lets the tests type into the login box, read and
 * close message boxes, and catch the bell reminder. Each test starts from a fresh database holding
 * the admin account.
 */
using System;
using System.Windows.Forms;
using AffairSystem.Common;
using AffairSystem.DataModel;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace AffairSystem.Tests
{
    /// <summary>
    /// 登录窗口与安排响铃
    /// </summary>
    public class LoginAndBellTests
    {
        public LoginAndBellTests()
        {
            TestHelper.FreshDatabase();
        }

        [Fact]
        public void LoginWithRightPasswordSetsTheUserAndRecordsTheLogin()
        {
            // Cleared first, so the UserName assertion proves that this login set the global user.
            AffairSystemFacade.GlbUser = null;
            TestHelper.OnModal(delegate(Form objForm)
            {
                TestHelper.Find<TextBox>(objForm, "txtUserID").Text = "admin";
                TestHelper.Find<TextBox>(objForm, "txtPassWord").Text = "123456";
                TestHelper.Click(TestHelper.Find<Button>(objForm, "btnOK"));
            });

            Assert.True(MainFun.ShowPassInput(FrmMessage.MessageType.Login));
            Assert.Equal("管理员", AffairSystemFacade.GlbUser.UserName);
            Assert.Equal(DateTime.Today, AffairSystemFacade.GetFacade().GetIDBUserManager().GetUser("admin").LastLogin.Date);
        }

        [Fact]
        public void LoginWithWrongPasswordShowsAnErrorAndStaysOpen()
        {
            string strMessage = null;
            bool isStillOpen = false;
            TestHelper.OnModal(delegate(Form objLogin)
            {
                TestHelper.Find<TextBox>(objLogin, "txtUserID").Text = "admin";
                TestHelper.Find<TextBox>(objLogin, "txtPassWord").Text = "654321";
                // Registered before the click so the error box raised by the wrong password is
                // caught. Its caption is kept and the box is closed, letting the click return.
                TestHelper.OnModal(delegate(Form objBox)
                {
                    strMessage = objBox.Text;
                    objBox.Close();
                });
                TestHelper.Click(TestHelper.Find<Button>(objLogin, "btnOK"));
                // Read after the failed attempt, because the login window must still be shown.
                // Cancel then closes it, so ShowPassInput returns false.
                isStillOpen = objLogin.Visible;
                TestHelper.Click(TestHelper.Find<Button>(objLogin, "btnCancel"));
            });

            Assert.False(MainFun.ShowPassInput(FrmMessage.MessageType.Login));
            Assert.Equal("Yesss日历记事", strMessage);
            Assert.True(isStillOpen);
        }

        /// <summary>
        /// 提醒时间为当前分钟的安排，按循环方式判断今天是否响铃
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, false, false, true)]
        [InlineData(1, 3, 3, false, false, true)]
        [InlineData(1, 2, 3, false, false, false)]
        [InlineData(2, 1, 0, true, false, true)]
        [InlineData(3, 1, 0, false, true, true)]
        [InlineData(3, 1, 0, false, false, false)]
        public void CheckBellRingsForAnAffairDueThisMinute(int intCycleType, int intDaysAgo, int intCycleCount, bool isTodayWeek, bool isTodayDay, bool isRing)
        {
            // The affair's time is the current HHmm. Waiting out seconds above 55 keeps the minute
            // from rolling over before CheckBell compares it.
            while (DateTime.Now.Second > 55)
            {
                System.Threading.Thread.Sleep(500);
            }
            // Cycle 0 begun today rings. Cycle 1 with count 3 rings after 3 days but not after 2.
            // Cycle 2 rings when today's weekday is listed, and cycle 3 only when today's day is
            // listed.
            Affair objAffair = DataLayerTests.NewAffair("喝水", DateTime.Today.AddDays(-intDaysAgo), DateTime.Today.AddDays(10), intCycleType);
            objAffair.BeginTime = DateTime.Now.ToString("HHmm");
            objAffair.CycleCount = intCycleCount;
            // WeekList holds DayOfWeek as a number, with Sunday as 0. DayList holds two-digit
            // days, so day 7 becomes 07.
            objAffair.WeekList = isTodayWeek ? ((int)DateTime.Today.DayOfWeek).ToString() : "";
            objAffair.DayList = isTodayDay ? DateTime.Today.Day.ToString("00") : "";
            AffairSystemFacade.GetFacade().GetIDBAffairManager().AddAffair(objAffair);

            string strShown = null;
            Timer objTimer = TestHelper.OnModal(delegate(Form objForm)
            {
                strShown = TestHelper.Find<Label>(objForm, "labMsg").Text;
                objForm.Close();
            });
            MainFun.CheckBell();
            // The timer returned by OnModal is stopped so its handler cannot act on a form opened
            // later.
            objTimer.Stop();

            Assert.Equal(isRing, strShown != null);
            if (isRing) Assert.Contains("喝水", strShown);
        }
    }
}
