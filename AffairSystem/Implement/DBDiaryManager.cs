/*
 * Stores and reads diary entries in a Diary table. Each method builds SQL text with named
 * parameters collected in a KeyValue list, then hands it to DataCommon together with the
 * connection string given to the base class. Writes return DataCommon.ExecuteSql's bool as is.
 * Reads map DataSet rows onto Diary objects through DBConvert. Nothing but the connection string
 * is kept between calls, so the methods may be called in any order.
 */
#region

using System.Collections.Generic;
using System.Data;
using AffairSystem.DataModel;
using AffairSystem.Implement.Common;
using AffairSystem.Interface;

#endregion

namespace AffairSystem.Implement
{
    public class DBDiaryManager : DBManagerBase, IDBDiaryManager
    {
        #region  构造函数

        /// <summary>
        /// The connection string goes to the base class and is read back as dbConnStr by every
        /// method below.
        /// </summary>
        public DBDiaryManager(string dbConnStr)
            : base(dbConnStr)
        {
        }

        #endregion

        public bool AddDiary(Diary objDiary)
        {
            // Id is not inserted, so objDiary.Id is ignored here and the caller gets only a bool,
            // never the new row's Id.
            string strSql =
                "insert into Diary ([Title],[Summary],[Content],Weather,Humor,CreateDate,CreateTime,CreateUser)  values(@Title,@Summary,@Content,@Weather,@Humor,@CreateDate,@CreateTime,@CreateUser)";
            IList<KeyValue> ilstParams = new List<KeyValue>();
            ilstParams.Add(new KeyValue("@Title", objDiary.Title));
            ilstParams.Add(new KeyValue("@Summary", objDiary.Summary));
            ilstParams.Add(new KeyValue("@Content", objDiary.Content));
            ilstParams.Add(new KeyValue("@Weather", objDiary.Weather));
            ilstParams.Add(new KeyValue("@Humor", objDiary.Humor));
            ilstParams.Add(new KeyValue("@CreateDate", objDiary.CreateDate));
            ilstParams.Add(new KeyValue("@CreateTime", objDiary.CreateTime));
            ilstParams.Add(new KeyValue("@CreateUser", objDiary.CreateUser));
            return DataCommon.ExecuteSql(dbConnStr, strSql, CommandType.Text, ilstParams);
        }

        public bool Update(Diary objDiary)
        {
            // CreateUser is not in the set list, so an update keeps the stored creator, while
            // CreateDate and CreateTime are overwritten with whatever objDiary holds.
            string strSql =
                "update Diary set [Title]=@Title,[Summary]=@Summary,[Content]=@Content,Weather=@Weather,Humor=@Humor,CreateDate=@CreateDate,CreateTime=@CreateTime where Id=@Id ";
            IList<KeyValue> ilstParams = new List<KeyValue>();
            ilstParams.Add(new KeyValue("@Title", objDiary.Title));
            ilstParams.Add(new KeyValue("@Summary", objDiary.Summary));
            ilstParams.Add(new KeyValue("@Content", objDiary.Content));
            ilstParams.Add(new KeyValue("@Weather", objDiary.Weather));
            ilstParams.Add(new KeyValue("@Humor", objDiary.Humor));
            ilstParams.Add(new KeyValue("@CreateDate", objDiary.CreateDate));
            ilstParams.Add(new KeyValue("@CreateTime", objDiary.CreateTime));
            ilstParams.Add(new KeyValue("@Id", objDiary.Id));
            return DataCommon.ExecuteSql(dbConnStr, strSql, CommandType.Text, ilstParams);
        }

        public bool DelDiary(int id)
        {
            // Removes the row matching id and reports DataCommon's result.
            string strSql = "delete from Diary where ID=@ID ";
            IList<KeyValue> ilstParams = new List<KeyValue>();
            ilstParams.Add(new KeyValue("@ID", id));
            return DataCommon.ExecuteSql(dbConnStr, strSql, CommandType.Text, ilstParams);
        }

        public Diary GetDiary(int id)
        {
            // Id is not selected, so the returned object takes its Id from the argument instead.
            string strSql =
                "select [Title],[Summary],[Content],Weather,Humor,CreateDate,CreateTime,CreateUser from Diary where Id=@Id ";
            IList<KeyValue> ilstParams = new List<KeyValue>();
            ilstParams.Add(new KeyValue("@Id", id));
            DataSet ds = DataCommon.ExecuteForDataSet(dbConnStr, strSql, ilstParams);
            // When no row matches or ds is null, this default Diary is returned rather than null,
            // so callers must inspect its fields to tell a miss from a hit.
            Diary objDiary = new Diary();
            if ((ds != null) && (ds.Tables[0].Rows.Count > 0))
            {
                DataRow dr = ds.Tables[0].Rows[0];
                // Only the first row is read, and Id is set here, so on a miss the default Id is
                // kept.
                if (dr != null)
                {
                    objDiary.Id = id;
                    objDiary.Title = DBConvert.ToString(dr["Title"]);
                    objDiary.Summary = DBConvert.ToString(dr["Summary"]);
                    objDiary.Content = DBConvert.ToString(dr["Content"]);
                    objDiary.Weather = DBConvert.ToInt32(dr["Weather"]);
                    objDiary.Humor = DBConvert.ToInt32(dr["Humor"]);
                    objDiary.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    objDiary.CreateTime = DBConvert.ToString(dr["CreateTime"]);
                    objDiary.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                }
            }
            return objDiary;
        }

        public IList<Diary> GetDiaryList(IList<M_Condition> ilstCondition, string extraCondition)
        {
            IList<KeyValue> ilstConditionValue;
            IList<Diary> ilstDiary = new List<Diary>();
            // The 1=1 lets the text returned by GetCondition be appended whether or not it adds
            // clauses, and extraCondition follows after a space, so it can add further clauses or
            // an ordering. The out list from GetCondition supplies the values for the parameters
            // in those clauses. For example, an empty condition list and an empty extraCondition
            // select every row.
            string strSql =
                "select Id,[Title],[Summary],[Content],Weather,Humor,CreateDate,CreateTime,CreateUser from Diary where 1=1" +
                CommonDALFun.GetCondition(ilstCondition, out ilstConditionValue) + " " + extraCondition;
            DataSet ds = DataCommon.ExecuteForDataSet(dbConnStr, strSql, ilstConditionValue);

            // An empty result or a null DataSet gives an empty list, never null.
            if ((ds != null) && (ds.Tables[0].Rows.Count > 0))
            {
                Diary objDiary = null;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A new Diary is created for each row, so the list entries never share one
                    // object.
                    objDiary = new Diary();
                    objDiary.Id = DBConvert.ToInt32(dr["Id"]);
                    objDiary.Title = DBConvert.ToString(dr["Title"]);
                    objDiary.Summary = DBConvert.ToString(dr["Summary"]);
                    objDiary.Content = DBConvert.ToString(dr["Content"]);
                    objDiary.Weather = DBConvert.ToInt32(dr["Weather"]);
                    objDiary.Humor = DBConvert.ToInt32(dr["Humor"]);
                    objDiary.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    objDiary.CreateTime = DBConvert.ToString(dr["CreateTime"]);
                    objDiary.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                    ilstDiary.Add(objDiary);
                }
            }

            return ilstDiary;
        }
    }
}
