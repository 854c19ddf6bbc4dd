/*
 * Factory that returns the data-access managers for users, affairs, diaries and affair types. Each
 * one is built new on every call around the given connection string.
 */
using System.Data.OleDb;

using UserSystem.Implement;

using AffairSystem.Interface;


namespace AffairSystem.Implement.Common
{
    public class DBManagerProvider : IDBManagerProvider
    {
        #region IDBManagerProvider 成员

        public AffairSystem.Interface.IDBUserManager GetIDBUserManager(string conn)
        {
            // The user manager comes from the UserSystem.Implement namespace; the others resolve
            // in the surrounding namespace.
            return new UserSystem.Implement.DBUserManager(conn);
        }

        public AffairSystem.Interface.IDBAffairManager GetIDBAffairManager(string conn)
        {
            return new DBAffairManager(conn);
        }

        public AffairSystem.Interface.IDBDiaryManager GetIDBDiaryManager(string conn)
        {
            return new DBDiaryManager(conn);
        }

        public AffairSystem.Interface.IDBAffairTypeManager GetIDBAffairTypeManager(string conn)
        {
            return new DBAffairTypeManager(conn);
        }

        #endregion

    }
}
