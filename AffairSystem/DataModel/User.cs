using System;

namespace AffairSystem.DataModel
{
    /// <summary>
    /// 用户实体类
    /// </summary>
    public class User
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 最后登录时间
        /// </summary>
        public DateTime LastLogin { get; set; }

        /// <summary>
        /// 是否自动登录
        /// </summary>
        public bool IsAutoLogin { get; set; }

        /// <summary>
        /// 铃声类型
        /// </summary>
        public int BellType { get; set; }

        /// <summary>
        /// 天数
        /// </summary>
        public int DaysCount { get; set; }

        /// <summary>
        /// 密码提示问题
        /// </summary>
        public string PassWordAsk { get; set; }

        /// <summary>
        /// 密码提示答案
        /// </summary>
        public string PassWordAnswer { get; set; }

        /// <summary>
        /// 备注，保存用户的便利贴
        /// </summary>
        public string uRemark { get; set; }

        /// <summary>
        /// 是否更新
        /// </summary>
        public bool IsUpdate { get; set; }

        /// <summary>
        /// 是否显示欢迎
        /// </summary>
        public bool IsWelcome { get; set; }

        /// <summary>
        /// 广告类型
        /// </summary>
        public int ADType { get; set; }
    }
}
