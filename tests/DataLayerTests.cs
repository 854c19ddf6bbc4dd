/*
 * Exercises the data layer end to end against the database that FreshDatabase prepares before each
 * test. Every test adds rows through a manager from DBManagerProvider or the facade, reads them
 * back, and checks which fields survive. Managers are fetched anew on each call with one
 * connection string, so they share only the database. Asserts that a list holds exactly one row
 * rely on the fresh database holding no affairs, types or diaries, and only the admin user.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AffairSystem.Common;
using AffairSystem.DataModel;
using AffairSystem.Implement.Common;
using AffairSystem.Interface;
using Xunit;

namespace AffairSystem.Tests
{
    /// <summary>
    /// 数据层：经DBManagerProvider访问新建的数据库
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// A provider of the test's own. Managers taken from the facade elsewhere are expected to
        /// reach the same database, since a type added here is read back through a facade manager.
        /// </summary>
        private IDBManagerProvider objProvider = new DBManagerProvider();
        /// <summary>
        /// Internal so the window and note tests can add rows through a provider against the same
        /// database.
        /// </summary>
        internal const string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\DataBase\\AffairDB.mdb";

        public DataLayerTests()
        {
            // xUnit builds a new instance for every test, so each test starts from a freshly
            // prepared database.
            TestHelper.FreshDatabase();
        }

        /// <summary>
        /// Shared by the bell and window tests. BeginTime is the HHmm string 0905, and CreateDate
        /// lies ten days back so that an update which tries to change it can be caught.
        /// </summary>
        public static Affair NewAffair(string strName, DateTime dtBegin, DateTime dtEnd, int intCycleType)
        {
            Affair objAffair = new Affair();
            objAffair.AffairName = strName;
            objAffair.Detail = strName + "详细";
            objAffair.BeginDate = dtBegin;
            objAffair.EndDate = dtEnd;
            objAffair.BeginTime = "0905";
            objAffair.IsNeedDate = true;
            objAffair.IsNeedBell = true;
            objAffair.CycleType = intCycleType;
            objAffair.CreateUser = "admin";
            objAffair.CreateDate = DateTime.Today.AddDays(-10);
            return objAffair;
        }

        private IList<Affair> ByName(string strName)
        {
            IList<M_Condition> ilstCondition = new List<M_Condition>();
            // The column carries the a. alias used by the affair list query, and the second
            // argument of GetAffairList is appended as extra SQL after the conditions.
            ilstCondition.Add(new M_Condition("a.AffairName", strName));
            return objProvider.GetIDBAffairManager(strConn).GetAffairList(ilstCondition, "order by a.Id");
        }

        [Fact]
        public void AffairIsAddedReadWithItsTypeUpdatedAndDeleted()
        {
            AffairType objType = new AffairType();
            objType.TypeName = "工作";
            objType.Color = -65536;
            objType.FontSize = 12;
            objType.IsBold = true;
            objType.CreateUser = "admin";
            Assert.True(objProvider.GetIDBAffairTypeManager(strConn).Add(objType));
            // Single works because the fresh database holds no affair types, so the one just added
            // is the only row and its generated ID can be read back.
            int intTypeId = objProvider.GetIDBAffairTypeManager(strConn).GetAffairTypeList(null, "").Single().ID;

            IDBAffairManager objIDB = AffairSystemFacade.GetFacade().GetIDBAffairManager();
            Affair objAffair = NewAffair("开会", DateTime.Today, DateTime.Today, 0);
            objAffair.TypeID = intTypeId;
            objAffair.FaceIndex = 3;
            Assert.True(objIDB.AddAffair(objAffair));

            // The id comes from the list query, then GetAffair reloads the full row. The type's
            // name, colour, font size and bold flag are expected on the affair itself, and flags
            // never set, such as IsPrivate and IsItalic, read back false.
            Affair objRead = objIDB.GetAffair(ByName("开会").Single().Id);
            Assert.Equal("0905", objRead.BeginTime);
            Assert.Equal(DateTime.Today, objRead.BeginDate);
            Assert.True(objRead.IsNeedBell);
            Assert.False(objRead.IsPrivate);
            Assert.Equal(3, objRead.FaceIndex);
            Assert.Equal("工作", objRead.TypeName);
            Assert.Equal(-65536, objRead.Color);
            Assert.Equal(12, objRead.FontSize);
            Assert.True(objRead.IsBold);
            Assert.False(objRead.IsItalic);

            objRead.AffairName = "开大会";
            objRead.IsDone = true;
            // CreateDate is changed here, yet the read-back must still hold the value from ten
            // days ago, so Update is expected to leave the creation date untouched.
            objRead.CreateDate = DateTime.Today;
            Assert.True(objIDB.Update(objRead));
            Affair objUpdated = objIDB.GetAffair(objRead.Id);
            Assert.Equal("开大会", objUpdated.AffairName);
            Assert.True(objUpdated.IsDone);
            Assert.Equal(DateTime.Today.AddDays(-10), objUpdated.CreateDate);

            Assert.True(objIDB.DelAffair(objRead.Id));
            // A missing affair comes back as an object with Id 0 rather than null, so callers test
            // the Id.
            Assert.Equal(0, objIDB.GetAffair(objRead.Id).Id);
        }

        [Fact]
        public void AffairListInDateWindowFindsCyclicAffairsSpanningIt()
        {
            IDBAffairManager objIDB = AffairSystemFacade.GetFacade().GetIDBAffairManager();
            // The window runs from today to tomorrow. 今天 falls inside it and 昨天 is a one-off
            // before it. 每天 cycles daily from five days back to five days ahead, so its range
            // spans the window. 已结束 cycles but ended two days ago. Only 今天 and 每天 should come
            // back.
            objIDB.AddAffair(NewAffair("今天", DateTime.Today.AddHours(9), DateTime.Today.AddHours(9), 0));
            objIDB.AddAffair(NewAffair("昨天", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1), 0));
            objIDB.AddAffair(NewAffair("每天", DateTime.Today.AddDays(-5), DateTime.Today.AddDays(5), 1));
            objIDB.AddAffair(NewAffair("已结束", DateTime.Today.AddDays(-5), DateTime.Today.AddDays(-2), 1));

            IList<Affair> ilstAffair = objIDB.GetAffairList(null, DateTime.Today, DateTime.Today.AddDays(1), "");

            Assert.Equal(new[] { "今天", "每天" }, ilstAffair.Select(a => a.AffairName).OrderBy(s => s).ToArray());

            // 日在前、以点分隔日期的区域下，同一窗口查到同样的安排
            CultureInfo objCulture = CultureInfo.CurrentCulture;
            // de-DE writes dates day first with dots, so this repeat checks that the window's
            // dates reach the database the same way under any current culture. The finally
            // restores the culture so later tests on this thread are unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ilstAffair = objIDB.GetAffairList(null, DateTime.Today, DateTime.Today.AddDays(1), "");
            }
            finally
            {
                CultureInfo.CurrentCulture = objCulture;
            }
            Assert.Equal(new[] { "今天", "每天" }, ilstAffair.Select(a => a.AffairName).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void ConditionsInLikeAndIsNullSelectTheRightRows()
        {
            IDBAffairManager objIDB = AffairSystemFacade.GetFacade().GetIDBAffairManager();
            objIDB.AddAffair(NewAffair("周会", DateTime.Today, DateTime.Today, 0));
            objIDB.AddAffair(NewAffair("读书", DateTime.Today, DateTime.Today, 0));
            Affair objNoDetail = NewAffair("晨会", DateTime.Today, DateTime.Today, 0);
            objNoDetail.Detail = null;
            objIDB.AddAffair(objNoDetail);

            M_Condition objLike = new M_Condition("a.AffairName", "会");
            // The value holds no wildcard, yet both names ending in 会 are expected while 读书 is
            // not, so LIKE is expected to match text inside the name.
            objLike.Type = "LIKE";
            Assert.Equal(new[] { "周会", "晨会" }, objIDB.GetAffairList(new List<M_Condition> { objLike }, "order by a.Id").Select(a => a.AffairName).ToArray());

            // For In, the value is itself the quoted, comma-separated list of names rather than a
            // single name.
            M_Condition objIn = new M_Condition("a.AffairName", "'读书','晨会'");
            objIn.Type = M_Condition.EnumType.In;
            Assert.Equal(new[] { "读书", "晨会" }, objIDB.GetAffairList(new List<M_Condition> { objIn }, "order by a.Id").Select(a => a.AffairName).ToArray());

            // IsNull takes no value. Only 晨会 had its Detail cleared, because NewAffair fills
            // Detail for the others.
            M_Condition objIsNull = new M_Condition("a.Detail", null);
            objIsNull.Type = M_Condition.EnumType.IsNull;
            Assert.Equal("晨会", objIDB.GetAffairList(new List<M_Condition> { objIsNull }, "").Single().AffairName);
        }

        [Fact]
        public void AffairTypeIsAddedUpdatedListedAndDeleted()
        {
            IDBAffairTypeManager objIDB = objProvider.GetIDBAffairTypeManager(strConn);
            AffairType objType = new AffairType();
            objType.TypeName = "生活";
            objType.CreateUser = "admin";
            objType.TypeOrder = 2;
            objType.IsUnderline = true;
            // The same object is added twice, with its name and order changed in between, giving
            // two rows. Ordering by TypeOrder then puts 学习 (order 1) before 生活 (order 2), even
            // though 学习 was added second.
            objIDB.Add(objType);
            objType.TypeName = "学习";
            objType.TypeOrder = 1;
            objIDB.Add(objType);

            IList<AffairType> ilstType = objIDB.GetAffairTypeList(new List<M_Condition> { new M_Condition("CreateUser", "admin") }, "order by TypeOrder");
            Assert.Equal(new[] { "学习", "生活" }, ilstType.Select(t => t.TypeName).ToArray());

            // Index 1 is 生活. IsUnderline was set before both adds, so it holds for either row.
            AffairType objRead = objIDB.GetAffairType(ilstType[1].ID);
            Assert.True(objRead.IsUnderline);
            objRead.Color = 255;
            Assert.True(objIDB.Update(objRead));
            Assert.Equal(255, objIDB.GetAffairType(objRead.ID).Color);

            Assert.True(objIDB.Del(objRead.ID));
            // As with affairs, a deleted type reads back with ID 0 rather than null.
            Assert.Equal(0, objIDB.GetAffairType(objRead.ID).ID);
        }

        [Fact]
        public void DiaryIsAddedUpdatedListedAndDeleted()
        {
            IDBDiaryManager objIDB = objProvider.GetIDBDiaryManager(strConn);
            Diary objDiary = new Diary();
            objDiary.Title = "晴天";
            objDiary.Content = "出游";
            objDiary.Weather = 1;
            objDiary.CreateDate = DateTime.Today;
            // CreateTime is an HHmm string like BeginTime. The assertion after Update checks that
            // it is kept when only Content and Humor change.
            objDiary.CreateTime = "1030";
            objDiary.CreateUser = "admin";
            Assert.True(objIDB.AddDiary(objDiary));

            Diary objListed = objIDB.GetDiaryList(new List<M_Condition> { new M_Condition("CreateUser", "admin") }, "").Single();
            Assert.Equal("晴天", objListed.Title);
            objListed.Content = "在家";
            objListed.Humor = 2;
            Assert.True(objIDB.Update(objListed));
            Diary objRead = objIDB.GetDiary(objListed.Id);
            Assert.Equal("在家", objRead.Content);
            Assert.Equal(2, objRead.Humor);
            Assert.Equal("1030", objRead.CreateTime);

            Assert.True(objIDB.DelDiary(objListed.Id));
            // The list is empty after the delete only because the fresh database starts with no
            // diaries.
            Assert.Empty(objIDB.GetDiaryList(null, ""));
        }

        [Fact]
        public void UserLogsInIsUpdatedListedAndDeletedWithAllItsData()
        {
            IDBUserManager objIDB = AffairSystemFacade.GetFacade().GetIDBUserManager();
            User objUser = new User();
            objUser.UserID = "li";
            objUser.UserName = "小李";
            objUser.PassWord = "pw";
            objUser.BellType = 2;
            objUser.uRemark = "";
            Assert.True(objIDB.AddUser(objUser));

            // Login checks the password held on the passed object, so changing PassWord locally is
            // enough to make the next attempt fail.
            Assert.True(objIDB.Login(objUser));
            objUser.PassWord = "wrong";
            Assert.False(objIDB.Login(objUser));

            objUser.PassWord = "new";
            objUser.IsWelcome = true;
            // Update writes PassWord and IsWelcome, then UpdateLoginInfo writes LastLogin and
            // IsAutoLogin. The read-back checks both sets, and that BellType given to AddUser
            // survived them.
            Assert.True(objIDB.Update(objUser));
            objUser.LastLogin = new DateTime(2026, 12, 1, 8, 30, 0);
            objUser.IsAutoLogin = true;
            Assert.True(objIDB.UpdateLoginInfo(objUser));
            User objRead = objIDB.GetUser("li");
            Assert.Equal("new", objRead.PassWord);
            Assert.True(objRead.IsWelcome);
            Assert.True(objRead.IsAutoLogin);
            Assert.Equal(2, objRead.BellType);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), objRead.LastLogin);
            // admin is the account the fresh database starts with, so with li added the ordered
            // list is exactly these two.
            Assert.Equal(new[] { "admin", "li" }, objIDB.GetUserList(null, "order by UserID").Select(u => u.UserID).ToArray());

            // li gets one affair, one diary and one type, while admin gets one affair, so the
            // delete below can be seen removing only li's rows.
            Affair objAffair = NewAffair("li的安排", DateTime.Today, DateTime.Today, 0);
            objAffair.CreateUser = "li";
            objProvider.GetIDBAffairManager(strConn).AddAffair(objAffair);
            objProvider.GetIDBAffairManager(strConn).AddAffair(NewAffair("admin的安排", DateTime.Today, DateTime.Today, 0));
            Diary objDiary = new Diary();
            objDiary.CreateUser = "li";
            objProvider.GetIDBDiaryManager(strConn).AddDiary(objDiary);
            AffairType objType = new AffairType();
            objType.CreateUser = "li";
            objProvider.GetIDBAffairTypeManager(strConn).Add(objType);

            // DelUser is expected to remove the user's affairs, diaries and affair types along
            // with the user, while admin's affair stays.
            Assert.True(objIDB.DelUser("li"));
            Assert.Equal("admin", objIDB.GetUserList(null, "").Single().UserID);
            Assert.Equal("admin的安排", objProvider.GetIDBAffairManager(strConn).GetAffairList(null, "").Single().AffairName);
            Assert.Empty(objProvider.GetIDBDiaryManager(strConn).GetDiaryList(null, ""));
            Assert.Empty(objProvider.GetIDBAffairTypeManager(strConn).GetAffairTypeList(null, ""));
        }
    }

}
