namespace AffairSystem.DataModel
{
    /// <summary>
    /// 便利贴实体类
    /// </summary>
    public class Note
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string id;

        /// <summary>
        /// 背景颜色名称，如“黄”
        /// </summary>
        public string backColor;

        /// <summary>
        /// 字体颜色(ARGB)
        /// </summary>
        public int color;

        /// <summary>
        /// 字体大小
        /// </summary>
        public int fontSize;

        /// <summary>
        /// 是否粗体
        /// </summary>
        public bool isBold;

        /// <summary>
        /// 是否斜体
        /// </summary>
        public bool isItalic;

        /// <summary>
        /// 是否下划线
        /// </summary>
        public bool isUnderline;

        /// <summary>
        /// 便利贴内容
        /// </summary>
        public string msg;
    }
}
