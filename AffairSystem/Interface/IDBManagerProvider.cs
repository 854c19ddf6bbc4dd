/*
 * Hands out each data-access manager for a given connection string, so every manager is built
 * against the same database.
 */
namespace AffairSystem.Interface
{
    /// <summary>
    /// 按连接字符串提供各数据访问接口的实现
    /// </summary>
    public interface IDBManagerProvider
    {
        IDBUserManager GetIDBUserManager(string conn);
        IDBAffairManager GetIDBAffairManager(string conn);
        IDBDiaryManager GetIDBDiaryManager(string conn);
        IDBAffairTypeManager GetIDBAffairTypeManager(string conn);
    }
}
