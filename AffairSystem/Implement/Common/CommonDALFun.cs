/*
 * Turns a list of M_Condition filters into a SQL condition fragment and a matching list of named
 * parameters. Data-access code appends the fragment after a WHERE clause and passes the list to
 * the DataCommon query helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AffairSystem.DataModel;

namespace AffairSystem.Implement.Common
{


    /// <summary>
    /// 此类包含在实现层DAL中所要用到的各种函数方法，供实现层在与数据库交互时调用
    /// </summary>
    public class CommonDALFun
    {
        /// <summary>
        /// 方法根据实体类中的数据生成条件语句。
        /// </summary>
        public static string GetCondition(IList<M_Condition> ilist_Condition, out IList<KeyValue> ilist_parameters)
        {
            // The out list is created before the null check, so callers always receive a usable,
            // possibly empty, parameter list; a null condition list yields an empty string.
            ilist_parameters = new List<KeyValue>();
            if (ilist_Condition == null)
                return "";
            StringBuilder objSBuilder = new StringBuilder();
            int i = 0;
            // A new 32-character hex suffix per call keeps these parameter names apart from those
            // made by any other call, and i numbers them within this call.
            string subfix = Guid.NewGuid().ToString().Replace("-", "");
            foreach (M_Condition conditon in ilist_Condition)
            {
                string colName = "@" + subfix + i;
                // The lowercased type is written back onto the caller's condition object, so the
                // input list is changed.
                conditon.Type = conditon.Type.ToLower();
                if (conditon.Type == M_Condition.EnumType.In)
                {
                    // In and NotIn put Value straight into the text as the list body, with no
                    // parameter; for example, Key Id with Value 1,2 gives " and (Id in (1,2)) ".
                    objSBuilder.Append(string.Format(" {0} ({1} {2} ({3})) ", conditon.LinkType, conditon.Key, conditon.Type, conditon.Value));
                }
                else if (conditon.Type == M_Condition.EnumType.NotIn)
                {
                    objSBuilder.Append(string.Format(" {0} ({1} {2} ({3})) ", conditon.LinkType, conditon.Key, conditon.Type, conditon.Value));
                }
                else if (conditon.Type == M_Condition.EnumType.IsNull || conditon.Type == M_Condition.EnumType.IsNotNull)
                {
                    objSBuilder.Append(string.Format(" {0} ({1} {2}) ", conditon.LinkType, conditon.Key, conditon.Type));
                }
                else
                {
                    if (conditon.Type == M_Condition.EnumType.Like || conditon.Type == M_Condition.EnumType.NotLike)
                    {
                        // Value is wrapped in % on the condition itself, so a second call on the
                        // same object wraps it again. For example, Name like ab gives " and (Name
                        // like @suffix0) " bound to %ab%.
                        conditon.Value = "%" + conditon.Value + "%";
                        objSBuilder.Append(string.Format(" {0} ({1} {2} {3}) ", conditon.LinkType, conditon.Key, conditon.Type, colName));
                    }
                    else
                    {
                        objSBuilder.Append(string.Format(" {0} ({1} {2} {3}) ", conditon.LinkType, conditon.Key, conditon.Type, colName));
                    }
                    ilist_parameters.Add(new KeyValue(colName, conditon.Value));
                    // i advances only for parameter-bound conditions, so In, NotIn and null checks
                    // leave no gap in the numbering.
                    i++;
                }
            }
            return objSBuilder.ToString();
        }
    }
}
