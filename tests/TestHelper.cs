/*
 * Shared setup and form driving for the tests. FreshDatabase points the data directory at a new
 * temporary folder that holds a copy of the creation script, then loads the "admin" user. OnModal,
 * Click, Find and Pump let a test operate forms without a user. OnModal must be armed before the
 * action that opens a modal dialog, because that dialog blocks the caller; its timer then ticks
 * inside the dialog's own message loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AffairSystem.Common;
using Xunit;
using Timer = System.Windows.Forms.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AffairSystem.Tests
{
    /// <summary>
    /// 测试用的数据库与窗口操作
    /// </summary>
    static class TestHelper
    {
        /// <summary>
        /// 在新的临时目录中由建库脚本建库，并以初始用户登录
        /// </summary>
        public static void FreshDatabase()
        {
            string strDir = Path.Combine(Path.GetTempPath(), "affair_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(strDir, "DataBase"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataBase", "AffairDB.sql"), Path.Combine(strDir, "DataBase", "AffairDB.sql"));
            // Connection strings that use |DataDirectory| resolve to this folder, so each call
            // works on its own database.
            AppDomain.CurrentDomain.SetData("DataDirectory", strDir);
            // This lookup must come after SetData so that it reads the new database.
            AffairSystemFacade.GlbUser = AffairSystemFacade.GetFacade().GetIDBUserManager().GetUser("admin");
        }

        /// <summary>
        /// 关闭并清空所有便利贴窗口
        /// </summary>
        public static void CloseNotes()
        {
            // Every form is disposed before the list is cleared, because clearing inside the loop
            // would break the enumeration.
            foreach (FrmNote objFrm in AffairMain.IlstFrmNote)
            {
                objFrm.Dispose();
            }
            AffairMain.IlstFrmNote.Clear();
        }

        /// <summary>
        /// 模态窗口打开后在其消息循环中执行操作
        /// </summary>
        public static Timer OnModal(Action<Form> action)
        {
            Timer objTimer = new Timer();
            objTimer.Interval = 100;
            objTimer.Tick += delegate
            {
                // The newest visible modal form is taken. Until one appears, a tick does nothing
                // and the timer keeps polling every 100 ms.
                Form objForm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (objForm != null)
                {
                    // The timer is stopped before the action runs, so a later tick cannot call the
                    // action a second time.
                    objTimer.Stop();
                    action(objForm);
                }
            };
            objTimer.Start();
            // The timer is returned so a caller can stop it when no dialog is expected to appear.
            return objTimer;
        }

        /// <summary>
        /// 触发控件的Click事件
        /// </summary>
        public static void Click(Control objControl)
        {
            // OnClick is protected, so reflection raises Click directly and its handlers run
            // synchronously, with no mouse input or visible window needed.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objControl, new object[] { EventArgs.Empty });
        }

        public static T Find<T>(Control objParent, string strName) where T : Control
        {
            // The search covers all descendants and throws when no control has that name.
            return (T)objParent.Controls.Find(strName, true)[0];
        }

        /// <summary>
        /// 处理消息一段时间，让计时器运行
        /// </summary>
        public static void Pump(int intMilliseconds)
        {
            Stopwatch objWatch = Stopwatch.StartNew();
            while (objWatch.ElapsedMilliseconds < intMilliseconds)
            {
                // DoEvents lets timers and queued messages run while the test waits; the sleep
                // keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
