/*
 * Reads and writes affair records in the AffairList table through the shared DataCommon helpers,
 * using the connection string held by DBManagerBase. Writes build a list of KeyValue pairs for the
 * named placeholders of a fixed SQL statement and pass both to DataCommon.ExecuteSql. Reads
 * left-join AffairType, so each returned Affair also carries its type's name, colour and font
 * styling, and every column is converted through DBConvert. The list queries start from 'where
 * 1=1' and append the conditions built by CommonDALFun.GetCondition, an optional date window, and
 * a raw extra clause.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using AffairSystem.Implement.Common;
using AffairSystem.Interface;
using AffairSystem.DataModel;
using System.Data;

namespace AffairSystem.Implement
{
    /// <summary>
    /// Each instance works against the one connection string given to its constructor and keeps no
    /// other state between calls.
    /// </summary>
    public class DBAffairManager : DBManagerBase, IDBAffairManager
    {
        /// <summary>
        /// Hands the connection string to the base class, where every method here reads it back as
        /// this.dbConnStr.
        /// </summary>
        public DBAffairManager(string dbConnStr)
            : base(dbConnStr)
        {
        }

        #region 添加/更新
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="objAffair">Affair对象</param>
        public bool AddAffair(Affair objAffair)
        {
            // All eighteen columns, including CreateDate, are set from the object; Id is not in
            // the column list, so objAffair.Id is ignored and the inserted row's Id comes from the
            // database side.
            string strSql = @"insert into AffairList (AffairName,Detail,BeginDate,EndDate,BeginTime,IsNeedDate,IsNeedTime,IsNeedBell,CycleType,CycleCount,WeekList,DayList,CreateUser,[CreateDate],TypeID,IsPrivate,IsDone,FaceIndex)  values(@AffairName,@Detail,@BeginDate,@EndDate,@BeginTime,@IsNeedDate,@IsNeedTime,@IsNeedBell,@CycleType,@CycleCount,@WeekList,@DayList,@CreateUser,@CreateDate,@TypeID,@IsPrivate,@IsDone,@FaceIndex)";

            // There is one KeyValue per placeholder, added in the same order the placeholders
            // appear in the statement; keep the two in step when a column is added or removed.
            IList<KeyValue> ilstPara = new List<KeyValue>();

            ilstPara.Add(new KeyValue("@AffairName", objAffair.AffairName));
            ilstPara.Add(new KeyValue("@Detail", objAffair.Detail));
            ilstPara.Add(new KeyValue("@BeginDate", objAffair.BeginDate));
            ilstPara.Add(new KeyValue("@EndDate", objAffair.EndDate));

            ilstPara.Add(new KeyValue("@BeginTime", objAffair.BeginTime));
            ilstPara.Add(new KeyValue("@IsNeedDate", objAffair.IsNeedDate));
            ilstPara.Add(new KeyValue("@IsNeedTime", objAffair.IsNeedTime));

            ilstPara.Add(new KeyValue("@IsNeedBell", objAffair.IsNeedBell));
            ilstPara.Add(new KeyValue("@CycleType", objAffair.CycleType));

            ilstPara.Add(new KeyValue("@CycleCount", objAffair.CycleCount));
            ilstPara.Add(new KeyValue("@WeekList", objAffair.WeekList));
            ilstPara.Add(new KeyValue("@DayList", objAffair.DayList));

            ilstPara.Add(new KeyValue("@CreateUser", objAffair.CreateUser));
            // CreateDate is taken from the object as it stands and is not stamped here, so the
            // caller has to fill it before adding.
            ilstPara.Add(new KeyValue("@CreateDate", objAffair.CreateDate));
            ilstPara.Add(new KeyValue("@TypeID", objAffair.TypeID));
            ilstPara.Add(new KeyValue("@IsPrivate", objAffair.IsPrivate));
            ilstPara.Add(new KeyValue("@IsDone", objAffair.IsDone));
            ilstPara.Add(new KeyValue("@FaceIndex", objAffair.FaceIndex));

            // Returns whatever DataCommon.ExecuteSql reports for the statement; no exception
            // handling is done in this method.
            return DataCommon.ExecuteSql(this.dbConnStr, strSql, CommandType.Text, ilstPara);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="objAffair">Affair对象</param>
        public bool Update(Affair objAffair)
        {
            // CreateDate is not in the set list, so an update keeps the stored creation date,
            // while every other column, CreateUser included, is overwritten from objAffair.
            string strSql = @"update AffairList set AffairName=@AffairName,Detail=@Detail,BeginDate=@BeginDate,EndDate=@EndDate,BeginTime=@BeginTime,IsNeedDate=@IsNeedDate
                             ,IsNeedTime=@IsNeedTime,IsNeedBell=@IsNeedBell,CycleType=@CycleType,CycleCount=@CycleCount,WeekList=@WeekList,DayList=@DayList
                             ,CreateUser=@CreateUser,TypeID=@TypeID,IsPrivate=@IsPrivate,IsDone=@IsDone,FaceIndex=@FaceIndex
                             where Id=@id ";

            IList<KeyValue> ilstPara = new List<KeyValue>();

            ilstPara.Add(new KeyValue("@AffairName", objAffair.AffairName));
            ilstPara.Add(new KeyValue("@Detail", objAffair.Detail));
            ilstPara.Add(new KeyValue("@BeginDate", objAffair.BeginDate));
            ilstPara.Add(new KeyValue("@EndDate", objAffair.EndDate));

            ilstPara.Add(new KeyValue("@BeginTime", objAffair.BeginTime));
            ilstPara.Add(new KeyValue("@IsNeedDate", objAffair.IsNeedDate));
            ilstPara.Add(new KeyValue("@IsNeedTime", objAffair.IsNeedTime));

            ilstPara.Add(new KeyValue("@IsNeedBell", objAffair.IsNeedBell));
            ilstPara.Add(new KeyValue("@CycleType", objAffair.CycleType));

            ilstPara.Add(new KeyValue("@CycleCount", objAffair.CycleCount));
            ilstPara.Add(new KeyValue("@WeekList", objAffair.WeekList));
            ilstPara.Add(new KeyValue("@DayList", objAffair.DayList));

            ilstPara.Add(new KeyValue("@CreateUser", objAffair.CreateUser));
            ilstPara.Add(new KeyValue("@TypeID", objAffair.TypeID));
            ilstPara.Add(new KeyValue("@IsPrivate", objAffair.IsPrivate));
            ilstPara.Add(new KeyValue("@IsDone", objAffair.IsDone));
            ilstPara.Add(new KeyValue("@FaceIndex", objAffair.FaceIndex));

            // Id is added last because the where clause holds the statement's last placeholder; if
            // no row has that Id, the update changes nothing.
            ilstPara.Add(new KeyValue("@Id", objAffair.Id));

            return DataCommon.ExecuteSql(this.dbConnStr, strSql, CommandType.Text, ilstPara);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        public bool DelAffair(int id)
        {
            // Removes only the AffairList row; AffairType is not touched.
            string strSql = "delete from AffairList where Id=@id ";
            IList<KeyValue> ilstPara = new List<KeyValue>();
            ilstPara.Add(new KeyValue("@Id", id));

            return DataCommon.ExecuteSql(this.dbConnStr, strSql, CommandType.Text, ilstPara);
        }
        #endregion

        #region 获取指定记录
        /// <summary>
        /// 获取指定记录实体对象
        /// </summary>
        /// <param name="id">记录id</param>
        public Affair GetAffair(int id)
        {
            // Uses the same column list as both list queries, so the row-to-object mapping is
            // identical across all three readers; the left join keeps an affair whose TypeID
            // matches no type, and its type columns then come back as database nulls.
            string strSql = @"select a.Id,a.AffairName,a.Detail,a.BeginDate,a.EndDate,a.BeginTime,a.IsNeedDate,a.IsNeedTime,a.IsNeedBell,a.CycleType,a.CycleCount,a.WeekList,a.DayList,a.CreateUser,a.CreateDate,a.TypeID,a.IsPrivate,a.IsDone,a.FaceIndex,b.TypeName,b.Color,b.FontSize,b.IsItalic,b.IsBold,b.IsUnderline  
                    from AffairList a
                    left join AffairType b on a.TypeID=b.id
                    where a.Id=@id ";
            IList<KeyValue> ilstPara = new List<KeyValue>();
            ilstPara.Add(new KeyValue("@Id", id));
            // The id is sent as a parameter rather than formatted into the SQL text.
            DataSet ds = DataCommon.ExecuteForDataSet(this.dbConnStr, strSql, ilstPara);
            // Created before the lookup, so a missing id yields a blank Affair rather than null;
            // callers have to recognise not-found from its field values.
            Affair objAffair = new Affair();

            // Only the first row of the first table is read; the null check covers a null DataSet
            // from the helper, and Rows.Count covers an empty result.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                if (dr != null)
                {
                    //为实体对象赋值
                    objAffair.Id = DBConvert.ToInt32(dr["Id"]);
                    objAffair.AffairName = DBConvert.ToString(dr["AffairName"]);
                    objAffair.Detail = DBConvert.ToString(dr["Detail"]);
                    // Every column goes through DBConvert, which decides what a database null
                    // becomes; BeginTime is kept as a string, while the date columns become
                    // DateTime.
                    objAffair.BeginDate = DBConvert.ToDateTime(dr["BeginDate"]);
                    objAffair.EndDate = DBConvert.ToDateTime(dr["EndDate"]);
                    objAffair.BeginTime = DBConvert.ToString(dr["BeginTime"]);
                    objAffair.IsNeedDate = DBConvert.ToBoolen(dr["IsNeedDate"]);
                    objAffair.IsNeedTime = DBConvert.ToBoolen(dr["IsNeedTime"]);
                    objAffair.IsNeedBell = DBConvert.ToBoolen(dr["IsNeedBell"]);
                    objAffair.CycleType = DBConvert.ToInt32(dr["CycleType"]);
                    objAffair.CycleCount = DBConvert.ToInt32(dr["CycleCount"]);
                    objAffair.WeekList = DBConvert.ToString(dr["WeekList"]);
                    objAffair.DayList = DBConvert.ToString(dr["DayList"]);
                    objAffair.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                    objAffair.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    objAffair.TypeID = DBConvert.ToInt32(dr["TypeID"]);
                    objAffair.IsPrivate = DBConvert.ToBoolen(dr["IsPrivate"]);

                    // TypeName through IsUnderline are filled from the joined AffairType row;
                    // AddAffair and Update never write them back and store only TypeID.
                    objAffair.TypeName = DBConvert.ToString(dr["TypeName"]);
                    objAffair.Color = DBConvert.ToInt32(dr["Color"]);

                    objAffair.FontSize = DBConvert.ToInt32(dr["FontSize"]);
                    objAffair.IsItalic = DBConvert.ToBoolen(dr["IsItalic"]);
                    objAffair.IsBold = DBConvert.ToBoolen(dr["IsBold"]);
                    objAffair.IsUnderline = DBConvert.ToBoolen(dr["IsUnderline"]);
                    objAffair.IsDone = DBConvert.ToBoolen(dr["IsDone"]);
                    objAffair.FaceIndex = DBConvert.ToInt32(dr["FaceIndex"]);
                }
            }

            // Returned whether or not a row was found.
            return objAffair;
        }
        #endregion

        #region 获取记录列表
        /// <summary>
        /// 查询Affair列表
        /// </summary>
        public IList<Affair> GetAffairList(IList<M_Condition> ilstCondition, string extraCondition)
        {
            // Filled by GetCondition through its out argument, so it holds a value only once the
            // SQL string below has been built.
            IList<KeyValue> ilstPara;

            //生成相应查询语句
            IList<Affair> ilstAffair = new List<Affair>();
            // 'where 1=1' gives each appended fragment a valid base to follow, so every fragment
            // can open with a connective; extraCondition is appended verbatim after a space and
            // must be SQL that fits after the generated conditions.
            string strSql = @"select a.Id,a.AffairName,a.Detail,a.BeginDate,a.EndDate,a.BeginTime,a.IsNeedDate,a.IsNeedTime,a.IsNeedBell,a.CycleType,a.CycleCount,a.WeekList,a.DayList,a.CreateUser,a.CreateDate,a.TypeID,a.IsPrivate,a.IsDone,a.FaceIndex,b.TypeName,b.Color,b.FontSize,b.IsItalic,b.IsBold,b.IsUnderline
                                from AffairList a
                                left join AffairType b on a.TypeID=b.id
                                where 1=1" + CommonDALFun.GetCondition(ilstCondition, out ilstPara) + " " + extraCondition;
            // Runs the combined text with the parameters collected from the conditions.
            DataSet ds = DataCommon.ExecuteForDataSet(this.dbConnStr, strSql, ilstPara);

            // With a null DataSet or no rows, the method returns an empty list, never null.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                Affair objAffair = null;

                // Builds a fresh Affair for each row with the same mapping as GetAffair, keeping
                // the row order the query returns.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    objAffair = new Affair();
                    objAffair.Id = DBConvert.ToInt32(dr["Id"]);
                    objAffair.AffairName = DBConvert.ToString(dr["AffairName"]);
                    objAffair.Detail = DBConvert.ToString(dr["Detail"]);
                    objAffair.BeginDate = DBConvert.ToDateTime(dr["BeginDate"]);
                    objAffair.EndDate = DBConvert.ToDateTime(dr["EndDate"]);
                    objAffair.BeginTime = DBConvert.ToString(dr["BeginTime"]);

                    objAffair.IsNeedDate = DBConvert.ToBoolen(dr["IsNeedDate"]);
                    objAffair.IsNeedTime = DBConvert.ToBoolen(dr["IsNeedTime"]);
                    objAffair.IsNeedBell = DBConvert.ToBoolen(dr["IsNeedBell"]);
                    objAffair.CycleType = DBConvert.ToInt32(dr["CycleType"]);
                    objAffair.CycleCount = DBConvert.ToInt32(dr["CycleCount"]);
                    objAffair.WeekList = DBConvert.ToString(dr["WeekList"]);
                    objAffair.DayList = DBConvert.ToString(dr["DayList"]);
                    objAffair.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                    objAffair.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    objAffair.TypeID = DBConvert.ToInt32(dr["TypeID"]);
                    objAffair.IsPrivate = DBConvert.ToBoolen(dr["IsPrivate"]);
                    objAffair.TypeName = DBConvert.ToString(dr["TypeName"]);
                    objAffair.Color = DBConvert.ToInt32(dr["Color"]);
                    objAffair.FontSize = DBConvert.ToInt32(dr["FontSize"]);
                    objAffair.IsItalic = DBConvert.ToBoolen(dr["IsItalic"]);
                    objAffair.IsBold = DBConvert.ToBoolen(dr["IsBold"]);
                    objAffair.IsUnderline = DBConvert.ToBoolen(dr["IsUnderline"]);
                    objAffair.IsDone = DBConvert.ToBoolen(dr["IsDone"]);
                    objAffair.FaceIndex = DBConvert.ToInt32(dr["FaceIndex"]);
                    ilstAffair.Add(objAffair);
                }
            }
            return ilstAffair;
        }

        /// <summary>
        /// 查询Affair列表
        /// </summary>
        public IList<Affair> GetAffairList(IList<M_Condition> ilstCondition, DateTime dtBegin, DateTime dtEnd, string extraCondition)
        {
            // Also filled by GetCondition; the date window adds no parameters because its dates
            // are written into the text.
            IList<KeyValue> ilstPara;

            //生成相应查询语句
            IList<Affair> ilstAffair = new List<Affair>();
            // The date window is written into the SQL text as #...# literals in the invariant
            // month/day/year form the database reads; the other conditions go in as parameters.
            string strSql = @"select a.Id,a.AffairName,a.Detail,a.BeginDate,a.EndDate,a.BeginTime,a.IsNeedDate,a.IsNeedTime,a.IsNeedBell,a.CycleType,a.CycleCount,a.WeekList,a.DayList,a.CreateUser,a.CreateDate,a.TypeID,a.IsPrivate,a.IsDone,a.FaceIndex,b.TypeName,b.Color,b.FontSize,b.IsItalic,b.IsBold,b.IsUnderline
                                from AffairList a
                                left join AffairType b on a.TypeID=b.id
                                where 1=1" + CommonDALFun.GetCondition(ilstCondition, out ilstPara) +
                                string.Format(CultureInfo.InvariantCulture, " and ((BeginDate>=#{0}# and BeginDate<=#{1}#) or (EndDate>=#{0}# and EndDate<=#{1}# and CycleType>0) or (BeginDate<=#{0}# and EndDate>=#{1}# and CycleType>0))", dtBegin, dtEnd) +
                                " " + extraCondition;

            // The window keeps an affair when its BeginDate lies within dtBegin..dtEnd; a
            // recurring one (CycleType above zero) is also kept when its EndDate lies in the
            // window, or when it starts on or before dtBegin and ends on or after dtEnd. Example
            // with a window of day 10 to day 20: a one-off from day 5 to day 12 is dropped, the
            // same span with CycleType 1 is kept by the EndDate branch, and a recurring day 1 to
            // day 30 is kept by the third branch. Both bounds are inclusive and compared with
            // their time of day.
            DataSet ds = DataCommon.ExecuteForDataSet(this.dbConnStr, strSql, ilstPara);

            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                Affair objAffair = null;

                // Same per-row mapping as the other overload and GetAffair; a column change has to
                // be made in all three readers.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    objAffair = new Affair();
                    objAffair.Id = DBConvert.ToInt32(dr["Id"]);
                    objAffair.AffairName = DBConvert.ToString(dr["AffairName"]);
                    objAffair.Detail = DBConvert.ToString(dr["Detail"]);
                    objAffair.BeginDate = DBConvert.ToDateTime(dr["BeginDate"]);
                    objAffair.EndDate = DBConvert.ToDateTime(dr["EndDate"]);
                    objAffair.BeginTime = DBConvert.ToString(dr["BeginTime"]);

                    objAffair.IsNeedDate = DBConvert.ToBoolen(dr["IsNeedDate"]);
                    objAffair.IsNeedTime = DBConvert.ToBoolen(dr["IsNeedTime"]);
                    objAffair.IsNeedBell = DBConvert.ToBoolen(dr["IsNeedBell"]);
                    objAffair.CycleType = DBConvert.ToInt32(dr["CycleType"]);
                    objAffair.CycleCount = DBConvert.ToInt32(dr["CycleCount"]);
                    objAffair.WeekList = DBConvert.ToString(dr["WeekList"]);
                    objAffair.DayList = DBConvert.ToString(dr["DayList"]);
                    objAffair.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                    objAffair.CreateDate = DBConvert.ToDateTime(dr["CreateDate"]);
                    objAffair.TypeID = DBConvert.ToInt32(dr["TypeID"]);
                    objAffair.IsPrivate = DBConvert.ToBoolen(dr["IsPrivate"]);
                    objAffair.TypeName = DBConvert.ToString(dr["TypeName"]);
                    objAffair.Color = DBConvert.ToInt32(dr["Color"]);
                    objAffair.FontSize = DBConvert.ToInt32(dr["FontSize"]);
                    objAffair.IsItalic = DBConvert.ToBoolen(dr["IsItalic"]);
                    objAffair.IsBold = DBConvert.ToBoolen(dr["IsBold"]);
                    objAffair.IsUnderline = DBConvert.ToBoolen(dr["IsUnderline"]);
                    objAffair.IsDone = DBConvert.ToBoolen(dr["IsDone"]);
                    objAffair.FaceIndex = DBConvert.ToInt32(dr["FaceIndex"]);
                    ilstAffair.Add(objAffair);
                }
            }
            // Empty, not null, when nothing matched.
            return ilstAffair;
        }
        #endregion


    }
}
