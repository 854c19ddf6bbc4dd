/*
 * Stores the connection string that derived data managers use; the parameterless constructor
 * stores a fixed placeholder instead.
 */
namespace AffairSystem.Implement.Common
{
    public class DBManagerBase
    {
        protected string dbConnStr;

        public DBManagerBase(string conn)
        {
            this.dbConnStr = conn;
        }

        public DBManagerBase()
        {
            this.dbConnStr = "no use";
        }
    }
}
