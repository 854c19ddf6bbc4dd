// 替代件：Jet OLEDB 引擎与 Access 数据库文件在此无法获得，本文件以 Mono.Data.Sqlite 实现
// 数据层(DataCommon)所调用的 System.Data.OleDb 成员。数据库文件不存在时，按其旁边同名的
// .sql 脚本建库；参数与 Jet 一样按位置绑定。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// 数据库连接
    /// </summary>
    public class OleDbConnection : IDisposable
    {
        private string strPath;

        internal SqliteConnection SqliteConn;

        /// <summary>
        /// 取连接字符串中的Data Source，|DataDirectory|为AppDomain的DataDirectory，未设置时为程序目录
        /// </summary>
        public OleDbConnection(string conn)
        {
            string strSource = Regex.Match(conn, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            string strDataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            strPath = strSource.Replace("|DataDirectory|", strDataDirectory).Replace('\\', '/');
        }

        /// <summary>
        /// 打开连接，数据库文件不存在时执行同名的.sql脚本建库
        /// </summary>
        public void Open()
        {
            string strSchema = File.Exists(strPath) ? null : File.ReadAllText(Path.ChangeExtension(strPath, ".sql"));
            SqliteConn = new SqliteConnection("Data Source=" + strPath);
            SqliteConn.Open();
            if (strSchema != null)
            {
                using (SqliteCommand objCommand = SqliteConn.CreateCommand())
                {
                    objCommand.CommandText = strSchema;
                    objCommand.ExecuteNonQuery();
                }
            }
        }

        public OleDbCommand CreateCommand()
        {
            OleDbCommand objCommand = new OleDbCommand();
            objCommand.Connection = this;
            return objCommand;
        }

        public void Dispose()
        {
            if (SqliteConn != null) SqliteConn.Dispose();
        }
    }

    /// <summary>
    /// 数据库命令
    /// </summary>
    public class OleDbCommand
    {
        private OleDbParameterCollection objParameters = new OleDbParameterCollection();

        public string CommandText { get; set; }

        /// <summary>
        /// CommandType is stored but never read in this stub, so every command runs as plain text,
        /// unlike OleDbCommand, which handles StoredProcedure and TableDirect differently.
        /// </summary>
        public CommandType CommandType { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return objParameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand objCommand = CreateSqliteCommand())
            {
                return objCommand.ExecuteNonQuery();
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(CreateSqliteCommand().ExecuteReader());
        }

        /// <summary>
        /// 按文本中的顺序把每个@参数名换为?并依次绑定参数集合中的值，#日期#与 Jet 一样按月/日/年（不变区域）解析后绑定
        /// </summary>
        internal SqliteCommand CreateSqliteCommand()
        {
            SqliteCommand objCommand = Connection.SqliteConn.CreateCommand();
            int i = 0;
            objCommand.CommandText = Regex.Replace(CommandText, @"@\w+|#[^#]*#", delegate(Match m)
            {
                SqliteParameter objParameter = new SqliteParameter();
                if (m.Value[0] == '#')
                    objParameter.Value = DateTime.Parse(m.Value.Trim('#'), CultureInfo.InvariantCulture);
                else
                    objParameter.Value = objParameters[i++].Value;
                objCommand.Parameters.Add(objParameter);
                return "?";
            });
            return objCommand;
        }
    }

    /// <summary>
    /// 命令参数
    /// </summary>
    public class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// 命令参数集合
    /// </summary>
    public class OleDbParameterCollection : List<OleDbParameter>
    {
    }

    /// <summary>
    /// 数据适配器
    /// </summary>
    public class OleDbDataAdapter
    {
        public OleDbDataAdapter(string sql, OleDbConnection conn)
        {
            SelectCommand = conn.CreateCommand();
            SelectCommand.CommandText = sql;
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet ds)
        {
            using (SqliteCommand objCommand = SelectCommand.CreateSqliteCommand())
            using (SqliteDataAdapter objAdapter = new SqliteDataAdapter(objCommand))
            {
                return objAdapter.Fill(ds);
            }
        }
    }

    /// <summary>
    /// 数据读取器
    /// </summary>
    public class OleDbDataReader : IDisposable
    {
        private SqliteDataReader objReader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            objReader = reader;
        }

        public bool HasRows
        {
            get { return objReader.HasRows; }
        }

        public object this[int i]
        {
            get { return objReader[i]; }
        }

        public bool Read()
        {
            return objReader.Read();
        }

        public DataTable GetSchemaTable()
        {
            return objReader.GetSchemaTable();
        }

        public void Close()
        {
            objReader.Close();
        }

        public void Dispose()
        {
            objReader.Dispose();
        }
    }
}
