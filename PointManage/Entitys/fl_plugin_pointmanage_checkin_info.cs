using Api.Framework.Model;
using Easy4net.Attributes;
using Easy4net.Context;
using System;

namespace PointManage.Entitys
{
    /// <summary>
    /// A member's check-in record: the current streak, the last check-in and the total.
    /// </summary>
    public class fl_plugin_pointmanage_checkin_info : base_model
    {
        /// <summary>
        /// 会员ID
        /// </summary>
        [Field]
        public long uid { get; set; }
        /// <summary>
        /// 连续签到天数
        /// </summary>
        [Field]
        public int days { get; set; }
        /// <summary>
        /// 最后签到时间
        /// </summary>
        [Field]
        public DateTime time { get; set; }
        /// <summary>
        /// 聊天类型
        /// </summary>
        [Field]
        public ChatType chatType { get; set; }
        /// <summary>
        /// 总共签到天数
        /// </summary>
        [Field]
        public int sumday { get; set; }
    }
}
