/*
 * Static OleDb helpers that the data-access classes call to run SQL against the database named by
 * a connection string. Every method opens its own connection through GetCon, runs one command and
 * disposes the connection before returning, so no connection outlives a call. In each pair of
 * overloads the second differs only in copying a KeyValue list onto the command through GetPram.
 * Results come back as a success flag, a filled DataSet, the first field of the first row, or a
 * DataTable built row by row by ConvertDataReaderToDataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

using AffairSystem.DataModel;

namespace AffairSystem.Implement.Common
{
    /// <summary>
    /// 此类包含对数据源的所的数据访问类，通过实现层调用。
    /// </summary>
    public class DataCommon
    {

        public static string ToStrin = "02";



        #region Method
        #region private
        /// <summary>
        /// Only constructs the connection; the caller opens it and owns its disposal.
        /// </summary>
        static OleDbConnection GetCon(string conn)
        {
            OleDbConnection Con = new OleDbConnection(conn);
            return Con;
        }
        #endregion
        static public void GetPram(OleDbParameterCollection objParmCol, IList<KeyValue> pram)
        {
            // Clearing first leaves exactly the given pairs in list order, with each Key as the
            // parameter name and Value as its value; a null list throws when enumerated.
            objParmCol.Clear();
            foreach (KeyValue parObj in pram)
            {
                objParmCol.Add(new OleDbParameter(parObj.Key, parObj.Value));
            }
        }
        #region ExecuteSql
        static public bool ExecuteSql(string conn, string sql, CommandType type)
        {
            using (OleDbConnection objConn = GetCon(conn))
            {
                objConn.Open();
                OleDbCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = sql;
                objCommand.CommandType = type;

                // ExecuteNonQuery gives the affected row count for insert, update and delete, and
                // -1 for other statements. So false means no row count was reported, while an
                // update matching no rows returns 0 and still gives true.
                int result = objCommand.ExecuteNonQuery();
                if (result == -1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        static public bool ExecuteSql(string conn, string sql, CommandType type, IList<KeyValue> pram)
        {
            using (OleDbConnection objConn = GetCon(conn))
            {
                objConn.Open();
                OleDbCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = sql;
                objCommand.CommandType = type;
                // OleDb binds parameters by the order they are added, not by name, so pram must
                // follow the order of placeholders in sql.
                GetPram(objCommand.Parameters, pram);

                int result = objCommand.ExecuteNonQuery();
                if (result == -1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion
        #region ExecuteForDataSet
        static public DataSet ExecuteForDataSet(string conn, string sql)
        {
            using (OleDbConnection objConn = GetCon(conn))
            {
                objConn.Open();
                DataSet ds = new DataSet();
                // The adapter wraps sql as its select command; because the connection is already
                // open, Fill leaves it open and the using block closes it.
                OleDbDataAdapter da = new OleDbDataAdapter(sql, objConn);

                // Each result set becomes one table in ds; callers read Tables[0].
                da.Fill(ds);
                return ds;
            }
        }
        static public DataSet ExecuteForDataSet(string conn, string sql, IList<KeyValue> objParm)
        {
            using (OleDbConnection objConn = GetCon(conn))
            {
                objConn.Open();
                DataSet ds = new DataSet();
                OleDbDataAdapter da = new OleDbDataAdapter(sql, objConn);
                // SelectCommand is the command built from sql, so the parameters must go onto it
                // before Fill runs.
                GetPram(da.SelectCommand.Parameters, objParm);

                da.Fill(ds);
                return ds;
            }
        }
        #endregion
        #region ExecuteForObject
        static public object ExecuteForObject(string conn, string sql)
        {
            OleDbConnection objConn = GetCon(conn);
            OleDbDataReader objDataReader = null;
            using (objConn)
            {
                objConn.Open();
                OleDbCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = sql;
                using (objDataReader = objCommand.ExecuteReader())
                {
                    // Only the first column of the first row is returned and the rest is ignored;
                    // a database null comes back as DBNull.Value, not null.
                    if (objDataReader.HasRows)
                    {
                        objDataReader.Read();
                        // Returning inside the using blocks still disposes the reader and then the
                        // connection.
                        return objDataReader[0];
                    }
                }
            }
            // Reached only when the query returned no rows.
            return null;
        }

        static public object ExecuteForObject(string conn, string sql, IList<KeyValue> objParm)
        {
            OleDbConnection objConn = GetCon(conn);
            OleDbDataReader objDataReader = null;
            using (objConn)
            {
                objConn.Open();
                OleDbCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = sql;
                GetPram(objCommand.Parameters, objParm);
                using (objDataReader = objCommand.ExecuteReader())
                {
                    if (objDataReader.HasRows)
                    {
                        objDataReader.Read();
                        // Same rule as the unparameterized overload: the first field of the first
                        // row, with DBNull.Value for a database null.
                        return objDataReader[0];
                    }
                }
            }
            return null;
        }

        #endregion
        #region ExecuteForReader
        static public DataTable ExecuteForReader(string conn, string sql)
        {
            OleDbConnection objConn = GetCon(conn);
            OleDbDataReader objDataReader = null;
            using (objConn)
            {
                objConn.Open();
                OleDbCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = sql;
                using (objDataReader = objCommand.ExecuteReader())
                {
                    if (objDataReader.HasRows)
                    {
                        // The table is built while the reader and connection are still open,
                        // because the converter reads the remaining rows from this reader.
                        return ConvertDataReaderToDataTable(objDataReader);
                    }
                }
            }
            // No rows gives null rather than an empty table, so callers must test for null before
            // using the result.
            return null;
        }

        static public DataTable ExecuteForReader(string conn, string sql, IList<KeyValue> objParm)
        {
            OleDbConnection objConn = GetCon(conn);
            OleDbDataReader objDataReader = null;
            using (objConn)
            {
                objConn.Open();
                OleDbCommand objCommand = objConn.CreateCommand();
                objCommand.CommandText = sql;
                GetPram(objCommand.Parameters, objParm);
                using (objDataReader = objCommand.ExecuteReader())
                {
                    if (objDataReader.HasRows)
                    {
                        return ConvertDataReaderToDataTable(objDataReader);
                    }
                }
            }
            return null;
        }

        #endregion
        public static DataTable ConvertDataReaderToDataTable(OleDbDataReader dataReader)
        {
            DataTable objDataTable = new DataTable();
            // The schema table has one row per result column; it fixes the column layout before
            // any data row is read.
            DataTable objSchemaTable = dataReader.GetSchemaTable();
            try
            {
                foreach (DataRow dataRow in objSchemaTable.Rows)
                {
                    DataColumn objDataColumn = new DataColumn();
                    // Each column takes its CLR type from the DataType field and its name from the
                    // first schema field.
                    objDataColumn.DataType = (System.Type)dataRow["DataType"];
                    objDataColumn.ColumnName = dataRow[0].ToString();
                    objDataTable.Columns.Add(objDataColumn);
                }

                while (dataReader.Read())
                {
                    DataRow objDataRow = objDataTable.NewRow();

                    // Values are copied by ordinal, so the j-th table column receives the j-th
                    // reader field; the bound is the schema row count, one per field.
                    for (int j = 0; j < objSchemaTable.Rows.Count; j++)
                    {
                        objDataRow[j] = dataReader[j];
                    }
                    objDataTable.Rows.Add(objDataRow);
                    objDataRow = null;
                }
                objSchemaTable = null;
                // Closing here ends the reader before the caller's using block disposes it.
                dataReader.Close();
                return objDataTable;
            }
            catch (Exception e)
            {
                // Any failure while building the table, such as a value that does not fit its
                // column type, is rethrown with a fixed message and the original as
                // InnerException.
                throw new Exception("转换出错!", e);
            }

        }


        #endregion Method



    }
}
