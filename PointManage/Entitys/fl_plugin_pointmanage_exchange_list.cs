using Easy4net.Attributes;
using Easy4net.Context;
using System;

namespace PointManage.Entitys
{
    /// <summary>
    /// One withdrawal request. The points are deducted when it is made.
    /// </summary>
    public class fl_plugin_pointmanage_exchange_list : base_model
    {
        /// <summary>
        /// 会员ID
        /// </summary>
        [Field]
        public long uid { get; set; }
        /// <summary>
        /// 提现积分
        /// </summary>
        [Field]
        public double point { get; set; }
        /// <summary>
        /// 审核状态
        /// </summary>
        [Field]
        public StateType state { get; set; }
        /// <summary>
        /// 申请时间
        /// </summary>
        [Field]
        public DateTime time { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Field]
        public string remark { get; set; }
        /// <summary>
        /// 接收申请的机器人
        /// </summary>
        [Field]
        public string robot_name { get; set; }
        /// <summary>
        /// 是否微信自动转账
        /// </summary>
        [Field]
        public bool IsTransmatic { get; set; }
    }

    /// <summary>
    /// Review state of a withdrawal; the stored number 1 is read as unreviewed.
    /// </summary>
    public enum StateType
    {
        未审核 = 1,
        已审核,
        /// <summary>
        /// 审核未过, the points go back to the member
        /// </summary>
        已退回,
        /// <summary>
        /// 审核未过, the points are kept
        /// </summary>
        已没收
    }
}
