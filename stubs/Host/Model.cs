// Stand-in for the chat-robot host's SDK (Api.Framework): the host's tables and values the plug-ins use.
using Api.Framework.Enums;
using Easy4net.Attributes;
using Easy4net.Context;
using System;

namespace Api.Framework.Model
{
    /// <summary>
    /// Holds data only: every member is an auto-property except fl_weixin_password.GetBank, which
    /// returns bank unchanged, and ItemPoint is the one class here with no base_model parent and no
    /// [Field] marks.
    /// </summary>
    public enum ChatType
    {
        Private,
        Group
    }

    public class fl_member_info : base_model
    {
        [Field] public string username { get; set; }
        [Field] public string usernick { get; set; }
        [Field] public double cur_point { get; set; }
        [Field] public double sum_point { get; set; }
        [Field] public double buy_point { get; set; }
        [Field] public long inviter_id { get; set; }
        [Field] public string alipay_num { get; set; }
        [Field] public string alipay_name { get; set; }
    }

    public class fl_robot_info : base_model
    {
        [Field] public string name { get; set; }
        [Field] public string nick { get; set; }
    }

    /// <summary>
    /// The payment password (and bank card) of a robot's account.
    /// </summary>
    public class fl_weixin_password : base_model
    {
        [Field] public long robot_id { get; set; }
        [Field] public string password { get; set; }
        [Field] public string bank { get; set; }

        public string GetBank() => bank;
    }

    /// <summary>
    /// An affiliate account of the host.
    /// </summary>
    public class fl_cps_member : base_model
    {
        [Field] public CpsType cpstype { get; set; }
        [Field] public string username { get; set; }
    }

    public class fl_order_alimama : base_model
    {
        [Field] public string trade_parent_id { get; set; }
        [Field] public string trade_id { get; set; }
        [Field] public string item_title { get; set; }
        [Field] public double alipay_total_price { get; set; }
        [Field] public long db_userid { get; set; }
        [Field] public double db_userpoint { get; set; }
        [Field] public SystemOrderStatus db_status { get; set; }
        /// <summary>
        /// The order's ItemPoint as JSON.
        /// </summary>
        [Field] public string db_point { get; set; }
        [Field] public string db_robotname { get; set; }
        [Field] public ChatType db_robottype { get; set; }
        [Field] public string msg_groupid { get; set; }
    }

    public class fl_order_pinduoduo : base_model
    {
        [Field] public long db_userid { get; set; }
        [Field] public double db_userpoint { get; set; }
        [Field] public SystemOrderStatus db_status { get; set; }
    }

    public class fl_query_hist : base_model
    {
        [Field] public DateTime crt_time { get; set; }
        [Field] public CpsType type { get; set; }
        [Field] public string itemid { get; set; }
        [Field] public string groupid { get; set; }
        [Field] public string robot_name { get; set; }
        [Field] public ChatType robot_type { get; set; }
        [Field] public long userid { get; set; }
        [Field] public string title { get; set; }
    }

    /// <summary>
    /// How a commission is split into points.
    /// </summary>
    public class ItemPoint
    {
        public double UserPoint { get; set; }
        public double SumPoint { get; set; }
        public double Commission { get; set; }
        public double AwardOne { get; set; }
        public double AwardTwo { get; set; }
        public double AwardCreate { get; set; }
    }
}
