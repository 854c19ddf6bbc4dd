/*
 * Reads and writes the UserList table through DataCommon, using parameterized SQL and the
 * dbConnStr inherited from DBManagerBase. Rows are mapped to and from User objects, with DBConvert
 * turning each column value into the User field type. Every method opens and closes its own
 * connection through DataCommon, so the methods share no state beyond the connection string.
 * DelUser removes a user's rows from Diary, AffairType and AffairList before removing the UserList
 * row.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;


using AffairSystem.DataModel;
using AffairSystem.Interface;
using AffairSystem.Implement.Common;

namespace UserSystem.Implement
{
    public class DBUserManager : DBManagerBase, IDBUserManager
    {

        public DBUserManager(string dbConnStr) : base(dbConnStr) { }
        /// <summary>
        /// 登陆用户
        /// </summary>
        public bool Login(User objUser)
        {
            // count(*) always returns exactly one row, so the answer is carried by its value, not
            // by the row count.
            string sql = "select count(*) from UserList where UserID=@UserID and [PassWord]=@PassWord";
            IList<KeyValue> pram = new List<KeyValue>();
            // OleDb binds these by the order they are added, which matches the order of the UserID
            // and PassWord placeholders in the SQL.
            pram.Add(new KeyValue("@UserId", objUser.UserID));
            pram.Add(new KeyValue("@PassWord", objUser.PassWord));
            DataSet ds = DataCommon.ExecuteForDataSet(dbConnStr, sql, pram);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                // Only a count of exactly one gives true; zero matches, or two rows sharing the ID
                // and password, give false.
                if (Convert.ToString(dr[0]) == "1")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 新增User
        /// </summary>
        public bool AddUser(User objUser)
        {
            string sql = "insert into UserList (UserID,UserName,[PassWord],CreateDate,LastLogin,IsAutoLogin,BellType,DaysCount,PassWordAsk,PassWordAnswer,uRemark,IsUpdate,IsWelcome,ADType) " +
                " values(@UserID,@UserName,@PassWord,@CreateDate,@LastLogin,@IsAutoLogin,@BellType,@DaysCount,@PassWordAsk,@PassWordAnswer,@uRemark,@IsUpdate,@IsWelcome,@ADType)";
            IList<KeyValue> pram = new List<KeyValue>();
            // The parameters are added in the same order as the values list, because OleDb matches
            // them by position.
            pram.Add(new KeyValue("@UserID", objUser.UserID));
            pram.Add(new KeyValue("@UserName", objUser.UserName));
            pram.Add(new KeyValue("@PassWord", objUser.PassWord));
            pram.Add(new KeyValue("@CreateDate", objUser.CreateDate));
            pram.Add(new KeyValue("@LastLogin", objUser.LastLogin));
            pram.Add(new KeyValue("@IsAutoLogin", objUser.IsAutoLogin));
            pram.Add(new KeyValue("@BellType", objUser.BellType));
            pram.Add(new KeyValue("@DaysCount", objUser.DaysCount));
            pram.Add(new KeyValue("@PassWordAsk", objUser.PassWordAsk));
            pram.Add(new KeyValue("@PassWordAnswer", objUser.PassWordAnswer));
            pram.Add(new KeyValue("@uRemark", objUser.uRemark));
            pram.Add(new KeyValue("@IsUpdate", objUser.IsUpdate));
            pram.Add(new KeyValue("@IsWelcome", objUser.IsWelcome));
            pram.Add(new KeyValue("@ADType", objUser.ADType));
            // Returns true for any insert that reports a row count; a database error surfaces as
            // an exception from DataCommon.
            return DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
        }

        /// <summary>
        /// 更新User的所有信息
        /// </summary>
        public bool Update(User objUser)
        {
            string sql = "update UserList set UserName=@UserName,[PassWord]=@PassWord,IsAutoLogin=@IsAutoLogin,BellType=@BellType\r\n" +
                                " ,DaysCount=@DaysCount,PassWordAsk=@PassWordAsk,PassWordAnswer=@PassWordAnswer,uRemark=@uRemark,IsUpdate=@IsUpdate,IsWelcome=@IsWelcome,ADType=@ADType\r\n " +
                                " where UserID=@UserID ";
            IList<KeyValue> pram = new List<KeyValue>();
            pram.Add(new KeyValue("@UserName", objUser.UserName));
            pram.Add(new KeyValue("@PassWord", objUser.PassWord));
            pram.Add(new KeyValue("@IsAutoLogin", objUser.IsAutoLogin));
            pram.Add(new KeyValue("@BellType", objUser.BellType));
            pram.Add(new KeyValue("@DaysCount", objUser.DaysCount));
            pram.Add(new KeyValue("@PassWordAsk", objUser.PassWordAsk));
            pram.Add(new KeyValue("@PassWordAnswer", objUser.PassWordAnswer));
            pram.Add(new KeyValue("@uRemark", objUser.uRemark));
            pram.Add(new KeyValue("@IsUpdate", objUser.IsUpdate));
            pram.Add(new KeyValue("@IsWelcome", objUser.IsWelcome));
            pram.Add(new KeyValue("@ADType", objUser.ADType));
            // UserID is added last because its placeholder is in the where clause, after all the
            // set placeholders, and binding is positional.
            pram.Add(new KeyValue("@UserID", objUser.UserID));
            // An update that matches no user returns 0 affected rows, which DataCommon still
            // reports as true.
            return DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
        }

        /// <summary>
        /// 更新用户的登陆信息
        /// </summary>
        public bool UpdateLoginInfo(User objUser)
        {
            // Touches only the login time and auto-login flag, leaving every other column as
            // stored.
            string sql = "update UserList set LastLogin=@LastLogin,IsAutoLogin=@IsAutoLogin where UserID=@UserID ";
            IList<KeyValue> pram = new List<KeyValue>();
            pram.Add(new KeyValue("@LastLogin", objUser.LastLogin));
            pram.Add(new KeyValue("@IsAutoLogin", objUser.IsAutoLogin));
            pram.Add(new KeyValue("@UserID", objUser.UserID));
            return DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
        }

        /// <summary>
        /// 删除一个用户
        /// </summary>
        public bool DelUser(string id)
        {
            // The user's Diary, AffairType and AffairList rows are deleted before the UserList
            // row, so nothing is left pointing at a removed user.
            string sql = "delete from Diary where CreateUser=@CreateUser ";
            IList<KeyValue> pram = new List<KeyValue>();
            pram.Add(new KeyValue("@CreateUser", id));
            // Each delete is a separate ExecuteSql call on its own connection, so an exception in
            // a later step leaves the earlier deletions done.
            bool isDeleted = DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
            sql = "delete from AffairType where CreateUser=@CreateUser ";
            pram = new List<KeyValue>();
            pram.Add(new KeyValue("@CreateUser", id));
            // The non-short-circuit &= runs every delete even after a false result, and the
            // overall result is true only if all four returned true.
            isDeleted &= DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
            sql = "delete from AffairList where CreateUser=@CreateUser ";
            pram = new List<KeyValue>();
            pram.Add(new KeyValue("@CreateUser", id));
            isDeleted &= DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
            sql = "delete from UserList where UserID=@UserID ";
            pram = new List<KeyValue>();
            pram.Add(new KeyValue("@UserID", id));
            isDeleted &= DataCommon.ExecuteSql(dbConnStr, sql, CommandType.Text, pram);
            // A user with no diaries or affairs still gets true, because deleting zero rows
            // returns 0, not -1.
            return isDeleted;
        }

        /// <summary>
        /// 获取一个User
        /// </summary>
        public User GetUser(string id)
        {
            string sql = "select UserName,PassWord,CreateDate,LastLogin,IsAutoLogin,BellType,DaysCount,PassWordAsk,PassWordAnswer,uRemark,IsUpdate,IsWelcome,ADType from UserList where UserID=@UserID ";
            IList<KeyValue> pram = new List<KeyValue>();
            pram.Add(new KeyValue("@UserID", id));
            DataSet ds = DataCommon.ExecuteForDataSet(dbConnStr, sql, pram);
            // The method never returns null; on no match it returns this User with default fields
            // and UserID left unassigned.
            User objUser = new User();
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                if (dr != null)
                {
                    // UserID is set from the argument because the select list does not include it.
                    objUser.UserID = id;
                    objUser.UserName = DBConvert.ToString(dr["UserName"]);
                    objUser.PassWord = DBConvert.ToString(dr["PassWord"]);
                    objUser.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    objUser.LastLogin = DBConvert.ToDateTime(dr["LastLogin"]);
                    objUser.IsAutoLogin = DBConvert.ToBoolen(dr["IsAutoLogin"]);
                    objUser.BellType = DBConvert.ToInt32(dr["BellType"]);
                    objUser.DaysCount = DBConvert.ToInt32(dr["DaysCount"]);
                    objUser.PassWordAsk = DBConvert.ToString(dr["PassWordAsk"]);
                    objUser.PassWordAnswer = DBConvert.ToString(dr["PassWordAnswer"]);
                    objUser.uRemark = DBConvert.ToString(dr["uRemark"]);
                    objUser.IsUpdate = DBConvert.ToBoolen(dr["IsUpdate"]);
                    objUser.IsWelcome = DBConvert.ToBoolen(dr["IsWelcome"]);
                    objUser.ADType = DBConvert.ToInt32(dr["ADType"]);
                }
            }
            return objUser;
        }

        /// <summary>
        /// 获取User列表
        /// </summary>
        public IList<User> GetUserList(User objUser, string extraCondition)
        {
            IList<User> ilist_User = new List<User>();
            // The 1=1 lets each appended fragment start with its own link word such as and;
            // extraCondition is added as SQL text exactly as given.
            string sql = "select UserID,UserName,PassWord,CreateDate,LastLogin,IsAutoLogin,BellType,DaysCount,PassWordAsk,PassWordAnswer,uRemark,IsUpdate,IsWelcome,ADType from UserList where 1=1" +
                                    GetCondition(objUser) + " " + extraCondition;

            // The unparameterized overload is used, so every filter value has to be part of the
            // SQL text itself.
            DataSet ds = DataCommon.ExecuteForDataSet(dbConnStr, sql);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                User tempUser = null;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    tempUser = new User();
                    // The column lookup uses UserId while the select names UserID; DataRow lookup
                    // by name falls back to a case-insensitive match, so this finds the column.
                    tempUser.UserID = DBConvert.ToString(dr["UserId"]);
                    tempUser.UserName = DBConvert.ToString(dr["UserName"]);
                    tempUser.PassWord = DBConvert.ToString(dr["PassWord"]);
                    tempUser.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    tempUser.LastLogin = DBConvert.ToDateTime(dr["LastLogin"]);
                    tempUser.IsAutoLogin = DBConvert.ToBoolen(dr["IsAutoLogin"]);
                    tempUser.BellType = DBConvert.ToInt32(dr["BellType"]);
                    tempUser.DaysCount = DBConvert.ToInt32(dr["DaysCount"]);
                    tempUser.PassWordAsk = DBConvert.ToString(dr["PassWordAsk"]);
                    tempUser.PassWordAnswer = DBConvert.ToString(dr["PassWordAnswer"]);
                    tempUser.uRemark = DBConvert.ToString(dr["uRemark"]);
                    tempUser.IsUpdate = DBConvert.ToBoolen(dr["IsUpdate"]);
                    tempUser.IsWelcome = DBConvert.ToBoolen(dr["IsWelcome"]);
                    tempUser.ADType = DBConvert.ToInt32(dr["ADType"]);
                    ilist_User.Add(tempUser);
                }
            }
            // An empty list, never null, is returned when no user matches.
            return ilist_User;
        }

        /// <summary>
        /// 根据查询实体生成where条件语句
        /// </summary>
        private string GetCondition(User objDataModel)
        {
            if (objDataModel == null)
            {
                return "";
            }
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            return s.ToString();
        }
    }
}
