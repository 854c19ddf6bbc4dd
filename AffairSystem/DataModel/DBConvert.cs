/*
 * Turns raw database values into plain types, mapping null and DBNull to "", 0, false or
 * DateTime.MinValue. Any other value goes to System.Convert, which throws when it cannot convert
 * it.
 */
using System;

namespace AffairSystem.DataModel
{
    /// <summary>
    /// 数据库值的类型转换，空值转为默认值
    /// </summary>
    public class DBConvert
    {
        /// <summary>
        /// 转换为字符串，空值为""
        /// </summary>
        public static string ToString(object obj)
        {
            if (obj == null || obj == DBNull.Value) return "";
            return Convert.ToString(obj);
        }

        /// <summary>
        /// 转换为整数，空值为0
        /// </summary>
        public static int ToInt32(object obj)
        {
            if (obj == null || obj == DBNull.Value) return 0;
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 转换为布尔值，空值为false
        /// </summary>
        public static bool ToBoolen(object obj)
        {
            if (obj == null || obj == DBNull.Value) return false;
            return Convert.ToBoolean(obj);
        }

        /// <summary>
        /// 转换为日期，空值为DateTime.MinValue
        /// </summary>
        public static DateTime ToDateTime(object obj)
        {
            // An empty date thus comes back as DateTime.MinValue, never null, and a caller tells
            // it apart only by comparing with that value.
            if (obj == null || obj == DBNull.Value) return DateTime.MinValue;
            return Convert.ToDateTime(obj);
        }
    }
}
