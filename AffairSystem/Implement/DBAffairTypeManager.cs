/*
 * Reads and writes AffairType rows, which hold a type name plus the colour and font styling that
 * DBAffairManager joins onto affairs, through DataCommon with the inherited connection string.
 * Add, Update and Del send fixed parameterised statements to DataCommon.ExecuteSql. GetAffairType
 * and GetAffairTypeList read rows and copy each column into AffairType objects through DBConvert.
 * The list query starts from 'where 1=1' and appends the conditions from
 * CommonDALFun.GetCondition, followed by a raw extra clause.
 */
using System.Collections.Generic;
using System.Linq;

using AffairSystem.Implement.Common;
using AffairSystem.Interface;
using AffairSystem.DataModel;
using System.Data;

namespace AffairSystem.Implement
{
    public class DBAffairTypeManager : DBManagerBase, IDBAffairTypeManager
    {
        public DBAffairTypeManager(string dbConnStr)
            : base(dbConnStr)
        {
        }

        #region 添加/更新
        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="obj">AffairType对象</param>
        public bool Add(AffairType obj)
        {
            // Sets ten columns from the object; ID is not listed, so obj.ID is ignored and the
            // database side supplies it. Parameters follow the placeholder order.
            string strSql = @"insert into AffairType (TypeName,AffairName,Detail,Color,CreateUser,TypeOrder,FontSize,IsItalic,IsBold,IsUnderline)  values(@TypeName,@AffairName,@Detail,@Color,@CreateUser,@TypeOrder,@FontSize,@IsItalic,@IsBold,@IsUnderline)";

            IList<KeyValue> ilstPara = new List<KeyValue>();

            ilstPara.Add(new KeyValue("@TypeName", obj.TypeName));
            ilstPara.Add(new KeyValue("@AffairName", obj.AffairName));
            ilstPara.Add(new KeyValue("@Detail", obj.Detail));
            ilstPara.Add(new KeyValue("@Color", obj.Color));

            ilstPara.Add(new KeyValue("@CreateUser", obj.CreateUser));
            ilstPara.Add(new KeyValue("@TypeOrder", obj.TypeOrder));

            ilstPara.Add(new KeyValue("@FontSize", obj.FontSize));
            ilstPara.Add(new KeyValue("@IsItalic", obj.IsItalic));
            ilstPara.Add(new KeyValue("@IsBold", obj.IsBold));
            ilstPara.Add(new KeyValue("@IsUnderline", obj.IsUnderline));

            // Returns whatever DataCommon.ExecuteSql reports for the insert.
            return DataCommon.ExecuteSql(this.dbConnStr, strSql, CommandType.Text, ilstPara);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="obj">AffairType对象</param>
        public bool Update(AffairType obj)
        {
            // Overwrites all ten columns from obj for the row matching ID; affairs of this type
            // show the new name and styling on their next read, because DBAffairManager joins the
            // type rather than copying it.
            string strSql = @"update AffairType set TypeName=@TypeName,AffairName=@AffairName,Detail=@Detail,Color=@Color,CreateUser=@CreateUser,TypeOrder=@TypeOrder
                                ,FontSize=@FontSize,IsItalic=@IsItalic,IsBold=@IsBold,IsUnderline=@IsUnderline
                                where ID=@ID ";

            IList<KeyValue> ilstPara = new List<KeyValue>();

            ilstPara.Add(new KeyValue("@TypeName", obj.TypeName));
            ilstPara.Add(new KeyValue("@AffairName", obj.AffairName));
            ilstPara.Add(new KeyValue("@Detail", obj.Detail));
            ilstPara.Add(new KeyValue("@Color", obj.Color));

            ilstPara.Add(new KeyValue("@CreateUser", obj.CreateUser));
            ilstPara.Add(new KeyValue("@TypeOrder", obj.TypeOrder));

            ilstPara.Add(new KeyValue("@FontSize", obj.FontSize));
            ilstPara.Add(new KeyValue("@IsItalic", obj.IsItalic));
            ilstPara.Add(new KeyValue("@IsBold", obj.IsBold));
            ilstPara.Add(new KeyValue("@IsUnderline", obj.IsUnderline));
            
            // ID goes last to match the where clause, which holds the final placeholder.
            ilstPara.Add(new KeyValue("@ID", obj.ID));

            return DataCommon.ExecuteSql(this.dbConnStr, strSql, CommandType.Text, ilstPara);
        }

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        public bool Del(int id)
        {
            // Touches only AffairType; DBAffairManager's left join still returns any affair whose
            // TypeID matches no type row, with its type columns null.
            string strSql = "delete from AffairType where ID=@ID ";
            IList<KeyValue> ilstPara = new List<KeyValue>();
            ilstPara.Add(new KeyValue("@ID", id));

            return DataCommon.ExecuteSql(this.dbConnStr, strSql, CommandType.Text, ilstPara);
        }
        #endregion

        #region 获取指定记录
        /// <summary>
        /// 获取指定记录实体对象
        /// </summary>
        /// <param name="id">记录id</param>
        public AffairType GetAffairType(int id)
        {
            string strSql = @"select ID,TypeName,AffairName,Detail,Color,CreateUser,TypeOrder,FontSize,IsItalic,IsBold,IsUnderline
                    from AffairType
                    where ID=@ID ";
            IList<KeyValue> ilstPara = new List<KeyValue>();
            ilstPara.Add(new KeyValue("@ID", id));
            DataSet ds = DataCommon.ExecuteForDataSet(this.dbConnStr, strSql, ilstPara);
            // Created up front, so an unknown id returns a blank AffairType rather than null.
            AffairType objAffairType = new AffairType();

            // Only the first row of the first table is used, and only when the DataSet is non-null
            // and has rows.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];

                if (dr != null)
                {
                    //为实体对象赋值
                    objAffairType.ID = DBConvert.ToInt32(dr["ID"]);
                    objAffairType.TypeName = DBConvert.ToString(dr["TypeName"]);
                    objAffairType.AffairName = DBConvert.ToString(dr["AffairName"]);
                    objAffairType.Detail = DBConvert.ToString(dr["Detail"]);
                    // Color and FontSize become ints and the three style flags become booleans,
                    // all through DBConvert, which decides what a database null turns into.
                    objAffairType.Color = DBConvert.ToInt32(dr["Color"]);
                    objAffairType.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                    objAffairType.TypeOrder = DBConvert.ToInt32(dr["TypeOrder"]);
                    objAffairType.FontSize = DBConvert.ToInt32(dr["FontSize"]);
                    objAffairType.IsItalic = DBConvert.ToBoolen(dr["IsItalic"]);
                    objAffairType.IsBold = DBConvert.ToBoolen(dr["IsBold"]);
                    objAffairType.IsUnderline = DBConvert.ToBoolen(dr["IsUnderline"]);
                }
            }

            // Returned whether or not a row was found.
            return objAffairType;
        }
        #endregion

        #region 获取记录列表
        /// <summary>
        /// 查询AffairType列表
        /// </summary>
        public IList<AffairType> GetAffairTypeList(IList<M_Condition> ilstCondition, string extraCondition)
        {
            // Filled by GetCondition through its out argument while the SQL string is built.
            IList<KeyValue> ilstPara;

            //生成相应查询语句
            IList<AffairType> ilstAffairType = new List<AffairType>();
            // The statement has no order by of its own, so the row order depends on the database
            // and on what extraCondition appends; extraCondition is added verbatim after a space.
            string strSql = @"select ID,TypeName,AffairName,Detail,Color,CreateUser,TypeOrder,FontSize,IsItalic,IsBold,IsUnderline 
                    from AffairType
                                where 1=1" + CommonDALFun.GetCondition(ilstCondition, out ilstPara) + " " + extraCondition;
            DataSet ds = DataCommon.ExecuteForDataSet(this.dbConnStr, strSql, ilstPara);

            // A null DataSet or no rows leaves the list empty rather than null.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                AffairType objAffairType = null;

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // A fresh object for each row, so no entries in the returned list share state.
                    objAffairType = new AffairType();
                    objAffairType.ID = DBConvert.ToInt32(dr["ID"]);
                    objAffairType.TypeName = DBConvert.ToString(dr["TypeName"]);
                    objAffairType.AffairName = DBConvert.ToString(dr["AffairName"]);
                    objAffairType.Detail = DBConvert.ToString(dr["Detail"]);
                    objAffairType.Color = DBConvert.ToInt32(dr["Color"]);
                    objAffairType.CreateUser = DBConvert.ToString(dr["CreateUser"]);
                    objAffairType.TypeOrder = DBConvert.ToInt32(dr["TypeOrder"]);
                    objAffairType.FontSize = DBConvert.ToInt32(dr["FontSize"]);
                    objAffairType.IsItalic = DBConvert.ToBoolen(dr["IsItalic"]);
                    objAffairType.IsBold = DBConvert.ToBoolen(dr["IsBold"]);
                    objAffairType.IsUnderline = DBConvert.ToBoolen(dr["IsUnderline"]);

                    ilstAffairType.Add(objAffairType);
                }
            }
            // Returned in the order the query produced the rows.
            return ilstAffairType;
        }
        #endregion
    }
}
