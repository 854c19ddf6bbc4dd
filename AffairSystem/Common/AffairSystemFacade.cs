/*
 * Gives the UI one shared entry to the data layer. A single eagerly created instance, reached
 * through GetFacade, passes the configured AffairDBConnectionString to its provider whenever a
 * user or affair manager is requested. The logged-in user lives in the static GlbUser, which the
 * login dialog sets and other forms read.
 */
using AffairSystem.DataModel;
using AffairSystem.Implement.Common;
using AffairSystem.Interface;

namespace AffairSystem.Common
{
    /// <summary>
    /// 界面层访问数据层的入口
    /// </summary>
    public class AffairSystemFacade
    {
        /// <summary>
        /// 当前登录的用户
        /// </summary>
        public static User GlbUser;

        private static AffairSystemFacade objFacade = new AffairSystemFacade();

        private IDBManagerProvider objProvider = new DBManagerProvider();

        /// <summary>
        /// 获得Facade对象
        /// </summary>
        public static AffairSystemFacade GetFacade()
        {
            return objFacade;
        }

        /// <summary>
        /// 获得用户的数据访问对象
        /// </summary>
        public IDBUserManager GetIDBUserManager()
        {
            return objProvider.GetIDBUserManager(Properties.Settings.Default.AffairDBConnectionString);
        }

        /// <summary>
        /// 获得安排的数据访问对象
        /// </summary>
        public IDBAffairManager GetIDBAffairManager()
        {
            return objProvider.GetIDBAffairManager(Properties.Settings.Default.AffairDBConnectionString);
        }
    }
}
