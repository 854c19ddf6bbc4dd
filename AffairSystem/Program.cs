/*
 * Shows the login dialog first and starts the message loop on the main window only when
 * ShowPassInput reports success; otherwise Main returns and the program ends.
 */
using System;
using System.Windows.Forms;

namespace AffairSystem
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：登录成功后打开主窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (MainFun.ShowPassInput(FrmMessage.MessageType.Login))
            {
                Application.Run(new AffairMain());
            }
        }
    }
}
