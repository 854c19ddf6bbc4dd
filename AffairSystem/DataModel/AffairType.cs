namespace AffairSystem.DataModel
{
    /// <summary>
    /// 安排类型实体类
    /// </summary>
    public class AffairType
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 默认安排名称
        /// </summary>
        public string AffairName { get; set; }

        /// <summary>
        /// 默认详细内容
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// 字体颜色(ARGB)
        /// </summary>
        public int Color { get; set; }

        /// <summary>
        /// 创建用户
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 排列顺序
        /// </summary>
        public int TypeOrder { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize { get; set; }

        /// <summary>
        /// 是否斜体
        /// </summary>
        public bool IsItalic { get; set; }

        /// <summary>
        /// 是否粗体
        /// </summary>
        public bool IsBold { get; set; }

        /// <summary>
        /// 是否下划线
        /// </summary>
        public bool IsUnderline { get; set; }
    }
}
