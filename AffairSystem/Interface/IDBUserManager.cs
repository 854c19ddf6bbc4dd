/*
 * Declares user storage keyed by a string id. Login checks the passed user's credentials, and
 * UpdateLoginInfo writes only the login-related fields.
 */
using System.Collections.Generic;
using AffairSystem.DataModel;

namespace AffairSystem.Interface
{
    /// <summary>
    /// 用户的数据访问接口
    /// </summary>
    public interface IDBUserManager
    {
        bool Login(User objUser);
        bool AddUser(User objUser);
        bool Update(User objUser);
        bool UpdateLoginInfo(User objUser);
        bool DelUser(string id);
        User GetUser(string id);
        IList<User> GetUserList(User objUser, string extraCondition);
    }
}
