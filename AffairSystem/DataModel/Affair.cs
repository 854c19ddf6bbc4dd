using System;

namespace AffairSystem.DataModel
{
    /// <summary>
    /// 安排实体类
    /// </summary>
    public class Affair
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 安排名称
        /// </summary>
        public string AffairName { get; set; }

        /// <summary>
        /// 详细内容
        /// </summary>
        public string Detail { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 提醒时间，格式为HHmm
        /// </summary>
        public string BeginTime { get; set; }

        /// <summary>
        /// 是否需要日期
        /// </summary>
        public bool IsNeedDate { get; set; }

        /// <summary>
        /// 是否需要时间
        /// </summary>
        public bool IsNeedTime { get; set; }

        /// <summary>
        /// 是否需要响铃
        /// </summary>
        public bool IsNeedBell { get; set; }

        /// <summary>
        /// 循环类型：0不循环，1按天，2按周，其它按月
        /// </summary>
        public int CycleType { get; set; }

        /// <summary>
        /// 按天循环的间隔天数
        /// </summary>
        public int CycleCount { get; set; }

        /// <summary>
        /// 按周循环的星期列表
        /// </summary>
        public string WeekList { get; set; }

        /// <summary>
        /// 按月循环的日期列表
        /// </summary>
        public string DayList { get; set; }

        /// <summary>
        /// 创建用户
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 类型编号
        /// </summary>
        public int TypeID { get; set; }

        /// <summary>
        /// 是否私有
        /// </summary>
        public bool IsPrivate { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 字体颜色(ARGB)
        /// </summary>
        public int Color { get; set; }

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

        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsDone { get; set; }

        /// <summary>
        /// 表情图片序号
        /// </summary>
        public int FaceIndex { get; set; }
    }
}
