/*
 * Holds one query condition: a column key, a value, an operator string and the word that links it
 * to the other conditions. The constructor makes an equality linked by "and". Any other operator
 * is set afterwards by assigning one of the EnumType strings to Type.
 */
namespace AffairSystem.DataModel
{
    /// <summary>
    /// 查询条件实体类，由CommonDALFun.GetCondition生成条件语句
    /// </summary>
    public class M_Condition
    {
        /// <summary>
        /// 条件运算符
        /// </summary>
        public class EnumType
        {
            public const string In = "in";
            public const string NotIn = "not in";
            public const string IsNull = "is null";
            public const string IsNotNull = "is not null";
            public const string Like = "like";
            public const string NotLike = "not like";
        }

        /// <summary>
        /// 等于条件，以and连接
        /// </summary>
        public M_Condition(string key, object value)
        {
            // Key is used as written in the query, table alias included, as in "a.CreateUser".
            Key = key;
            Value = value;
            Type = "=";
            LinkType = "and";
        }

        /// <summary>
        /// 字段名
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 条件值
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 运算符
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 连接方式(and/or)
        /// </summary>
        public string LinkType { get; set; }
    }
}
