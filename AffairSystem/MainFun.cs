/*
 * Holds static helpers shared by the forms: a bell check that opens a reminder dialog for a due
 * affair, label and face styling for affairs, focus highlighting for text boxes, and storage of
 * sticky notes. Notes are kept as one delimited string in the current user's uRemark field.
 * SaveNote serializes every FrmNote in AffairMain.IlstFrmNote, and GetNoteList parses that string
 * back into Note objects using the same field order. OpenAllNote shows the note windows and tiles
 * them in columns from the top-right of the primary screen.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using AffairSystem.Interface;
using System.Drawing;
using AffairSystem.Common;
using AffairSystem.DataModel;
using System.Text.RegularExpressions;

namespace AffairSystem
{
    /// <summary>
    /// 公用方法
    /// </summary>
    public class MainFun
    {
        #region 公用方法
        /// <summary>
        /// 检查铃声提示
        /// </summary>
        public static void CheckBell()
        {
            // Fetches only the current user's affairs that have both IsNeedDate and IsNeedBell
            // set, within today's date range, ordered by BeginTime.
            IList<M_Condition> ilstCondition = new List<M_Condition>();
            //只监测自动启动的安排
            ilstCondition.Add(new M_Condition("a.CreateUser", AffairSystemFacade.GlbUser.UserID));
            ilstCondition.Add(new M_Condition("IsNeedDate", true));
            ilstCondition.Add(new M_Condition("IsNeedBell", true));

            IDBAffairManager objIDB = AffairSystemFacade.GetFacade().GetIDBAffairManager();

            // Converting through the short date string drops the time of day, so the range runs
            // from today's midnight to tomorrow's.
            DateTime DTStart = Convert.ToDateTime(DateTime.Now.ToShortDateString());
            DateTime DTEnd = Convert.ToDateTime(DateTime.Now.ToShortDateString());
            DTEnd = DTEnd.AddDays(1);

            IList<Affair> ilstAffair = objIDB.GetAffairList(ilstCondition, DTStart, DTEnd, "order by BeginTime");

            bool isShow = false;
            // The current time as "HHmm", e.g. 9:05 becomes "0905", is compared as a string with
            // each affair's BeginTime.
            string str = DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00");
            foreach (Affair obj in ilstAffair)
            {
                isShow = false;//每次重新赋值
                if (obj.BeginTime == str)
                {
                    if (obj.CycleType > 0)
                    {
                        if (obj.CycleType == 1)
                        {
                            // Steps BeginDate by CycleCount days until it equals today or passes
                            // EndDate; e.g. starting on the 1st with a count of 3 matches the 1st,
                            // 4th, 7th and so on. The do-while checks at least once even when
                            // BeginDate is already past EndDate. BeginDate changes only on this
                            // in-memory object.
                            do
                            {
                                if (obj.BeginDate.ToShortDateString() == DateTime.Now.ToShortDateString())
                                {
                                    isShow = true;
                                    break;
                                }
                                obj.BeginDate = obj.BeginDate.AddDays(obj.CycleCount);
                            } while (obj.BeginDate <= obj.EndDate);
                        }
                        else if (obj.CycleType == 2)
                        {
                            do
                            {
                                // Matches when WeekList contains today's DayOfWeek number, where
                                // Sunday is 0; e.g. "135" matches Monday, Wednesday and Friday.
                                if (obj.WeekList.IndexOf(((int)DateTime.Now.DayOfWeek).ToString()) > -1)
                                {
                                    isShow = true;
                                    break;
                                }
                                obj.BeginDate = obj.BeginDate.AddDays(1);
                            } while (obj.BeginDate <= obj.EndDate);
                        }
                        else
                        {
                            do
                            {
                                // Matches when DayList contains today's day as two digits, e.g.
                                // "05" on the 5th.
                                if (obj.DayList.IndexOf(DateTime.Now.Day.ToString("00")) > -1)
                                {
                                    isShow = true;
                                    break;
                                }
                                obj.BeginDate = obj.BeginDate.AddDays(1);
                            } while (obj.BeginDate <= obj.EndDate);
                        }
                    }
                    else
                    {
                        // A one-time affair rings only on its BeginDate.
                        if (obj.BeginDate.ToShortDateString() == DateTime.Now.ToShortDateString())
                        {
                            isShow = true;
                        }
                    }
                    if (isShow)
                    {
                        // Only the first due affair is shown: the modal dialog blocks until it is
                        // closed, and the loop then ends.
                        using (FrmMessage frmM = new FrmMessage(FrmMessage.MessageType.Belling, obj.Id.ToString()))
                        {
                            frmM.ShowDialog();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 显示密码输入界面
        /// </summary>
        /// <param name="messageType">消息类型</param>
        /// <returns>是否登入成功</returns>
        public static bool ShowPassInput(FrmMessage.MessageType messageType)
        {
            using (FrmMessage objFrm = new FrmMessage(messageType))
            {
                // Only DialogResult.Yes counts as success, and any other close returns false; the
                // form is disposed either way.
                if (objFrm.ShowDialog() == DialogResult.Yes)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 将16进制的argb转换为color
        /// </summary>
        public static Color GetColorByArgb(int intArgb)
        {
            try
            {
                // The int packs alpha, red, green and blue bytes, e.g. 0xFFFF0000 (-65536) gives
                // opaque red; any exception falls back to black.
                return Color.FromArgb(intArgb);
            }
            catch (Exception)
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// 设置Label控件的Style
        /// </summary>
        public static void SetLabelStyle(Affair objAffair, Label objLabel)
        {
            FontStyle fs=FontStyle.Regular;
            if (objAffair.IsBold) fs = fs | FontStyle.Bold;
            if (objAffair.IsItalic) fs = fs | FontStyle.Italic;
            if (objAffair.IsUnderline) fs = fs | FontStyle.Underline;
            // A done affair is shown struck out on top of its other styles.
            if (objAffair.IsDone) fs = fs | FontStyle.Strikeout;
            objLabel.Font = new Font("宋体", objAffair.FontSize, fs);
            objLabel.ForeColor = GetColorByArgb(objAffair.Color);
            // The height follows the font's preferred height plus 4 pixels of padding.
            objLabel.Height = objLabel.PreferredSize.Height + 4;
        }

        /// <summary>
        /// 产生表情图片
        /// </summary>
        public static Control CreateFace(Affair objAffair, Label objLabel)
        {
            PictureBox p = new PictureBox();
            p.BackColor = Color.White;
            // The file name is FaceIndex with a .gif extension, looked up relative to the working
            // directory.
            p.Image = new Bitmap("image/face/" + objAffair.FaceIndex + ".gif");
            // The picture is a square as high as the label, placed on the same row; the label
            // moves right and narrows by that width, so the pair keeps the label's original
            // extent. The caller must add the returned control to a container.
            p.Height = p.Width = objLabel.Height;
            p.Top = objLabel.Top;
            p.SizeMode = PictureBoxSizeMode.StretchImage;
            objLabel.Left = objLabel.Left + p.Width;
            objLabel.Width = objLabel.Width - p.Width;
            return p;
        }

        /// <summary>
        /// 获得Panel对象中所有Label对象的总高度
        /// </summary>
        public static int GetTopByPanel(Panel objP)
        {
            int Top = 0;
            foreach (Control oc in objP.Controls)
            {
                // Counts only direct Label children; other controls and nested labels add nothing.
                if (oc is Label) Top = Top + oc.Height;
            }
            return Top;
        }

        /// <summary>
        /// 让Form对象中的文本框控件产生效果
        /// </summary>
        public static void InitForm(Control.ControlCollection ilstControl)
        {
            // Walks the control tree recursively, so text boxes inside panels and group boxes are
            // covered too; each call attaches another pair of handlers.
            foreach (Control currControl in ilstControl)
            {
                if (currControl is TextBox)
                {
                    currControl.GotFocus += new EventHandler(txtBox_GotFocus);
                    currControl.LostFocus += new EventHandler(txtBox_LostFocus);
                }
                if (currControl.Controls.Count > 0) InitForm(currControl.Controls);
            }
        }
        private static void txtBox_GotFocus(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Read-only boxes keep their color, so only editable fields are highlighted.
            if (!txt.ReadOnly)
                txt.BackColor = Color.LemonChiffon;
        }
        private static void txtBox_LostFocus(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (!txt.ReadOnly)
                txt.BackColor = Color.White;
        }

        /// <summary>
        /// 弹出错误消息框
        /// </summary>
        public static void ShowMessage(Form obj, string msgBody)
        {
            MessageBox.Show(msgBody, "Yesss日历记事");
        }

        #endregion

        #region 便利贴的保存与读取

        /// <summary>
        /// 分割项
        /// </summary>
        private static string SplitItem = "{Y!E#SItem}";

        /// <summary>
        /// 分割对象
        /// </summary>
        private static string SpliteObject = "{Y!E#SObject}";

        /// <summary>
        /// 保存用户的便利贴设置
        /// </summary>
        public static void SaveNote()
        {
            // Each note becomes eight fields in the order id, backColor, color, fontSize, isBold,
            // isItalic, isUnderline, msg, joined by SplitItem, and notes are joined by
            // SpliteObject. GetNoteList reads the fields back by the same positions. With no notes
            // the string is empty.
            StringBuilder sb = new StringBuilder();
            foreach (FrmNote objFrm in AffairMain.IlstFrmNote)
            {
                if (sb.Length != 0) sb.Append(SpliteObject);
                sb.Append(string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}",
                                       SplitItem,
                                       objFrm.TheNote.id,
                                       objFrm.TheNote.backColor,
                                       objFrm.TheNote.color,
                                       objFrm.TheNote.fontSize,
                                       objFrm.TheNote.isBold,
                                       objFrm.TheNote.isItalic,
                                       objFrm.TheNote.isUnderline,
                                       objFrm.TheNote.msg
                                       ));
            }
            // Replaces the current user's whole uRemark with the serialized notes.
            User objUser = AffairSystemFacade.GetFacade().GetIDBUserManager().GetUser(AffairSystemFacade.GlbUser.UserID);
            objUser.uRemark = sb.ToString();
            AffairSystemFacade.GetFacade().GetIDBUserManager().Update(objUser);
        }

        /// <summary>
        /// 获得用户的便利贴设置
        /// </summary>
        public static IList<Note> GetNoteList()
        {
            string str = AffairSystemFacade.GetFacade().GetIDBUserManager().GetUser(AffairSystemFacade.GlbUser.UserID).uRemark;
            // An empty remark means the user has no notes.
            if (str == "") return new List<Note>();
            IList<Note> ilstNote = new List<Note>();
            // Regex.Split treats both separators as patterns and ignores case.
            string[] sArr = Regex.Split(str, SpliteObject, RegexOptions.IgnoreCase);
            if (sArr.Length == 0)
                throw new ApplicationException("格式出错");
            foreach (string st in sArr)
            {
                string[] sa = Regex.Split(st, SplitItem, RegexOptions.IgnoreCase);
                // Every record must have exactly eight fields; otherwise parsing stops with an
                // exception and no notes are returned.
                if (sa.Length != 8)
                    throw new ApplicationException("解析格式出错");
                Note n = new Note();
                n.id = DBConvert.ToString(sa[0]);
                n.backColor = DBConvert.ToString(sa[1]);
                n.color = DBConvert.ToInt32(sa[2]);
                n.fontSize = DBConvert.ToInt32(sa[3]);
                n.isBold = DBConvert.ToBoolen(sa[4]);
                n.isItalic = DBConvert.ToBoolen(sa[5]);
                n.isUnderline = DBConvert.ToBoolen(sa[6]);
                n.msg = DBConvert.ToString(sa[7]);
                ilstNote.Add(n);
            }
            return ilstNote;
        }

        #endregion

        /// <summary>
        /// 展开所有便利贴
        /// </summary>
        public static void OpenAllNote()
        {

            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            int screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            int b = 0; int c = 1;
            foreach (FrmNote obj in AffairMain.IlstFrmNote)
            {
                // Showing a form first runs its Load, which sizes it to its bitmap, so Width and
                // Height are final before positioning.
                obj.Show();
                // Fills columns from the top-right, with notes 10 pixels apart and 50 pixels in
                // from the edges. Example: a 1920x1040 working area with 187x191 notes puts the
                // first column at left 1673 with tops 50, 251, 452 and 653. After the fourth note,
                // 653 + 402 exceeds 1040, so the next note starts a new column at left 1476, top
                // 50.
                obj.Left = screenWidth - (obj.Width + 10) * c - 50;
                obj.Top = (obj.Height + 10) * b + 50;
                b++;
                if (obj.Top + (obj.Height + 10) * 2 > screenHeight)
                {
                    b = 0;
                    c++;
                }
            }
        }
    }

}
