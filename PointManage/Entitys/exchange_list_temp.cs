using System;
using System.ComponentModel;

namespace PointManage.Entitys
{
    /// <summary>
    /// Row of the withdrawal list and the object edited in ExchangeStateForm: the request with the
    /// member's name and payout account. Only the state and the remark are edited.
    /// </summary>
    public class exchange_list_temp
    {
        [Category("申请"), DisplayName("编号"), ReadOnly(true)]
        public long id { get; set; }

        [Category("申请"), DisplayName("会员ID"), ReadOnly(true)]
        public long uid { get; set; }

        [Category("申请"), DisplayName("账号"), ReadOnly(true)]
        public string username { get; set; }

        [Category("申请"), DisplayName("昵称"), ReadOnly(true)]
        public string usernick { get; set; }

        [Category("申请"), DisplayName("支付宝账号"), ReadOnly(true)]
        public string alipay_num { get; set; }

        [Category("申请"), DisplayName("支付宝姓名"), ReadOnly(true)]
        public string alipay_name { get; set; }

        [Category("申请"), DisplayName("提现金额"), ReadOnly(true)]
        public double point { get; set; }

        [Category("申请"), DisplayName("申请时间"), ReadOnly(true)]
        public DateTime time { get; set; }

        [Category("申请"), DisplayName("机器人"), ReadOnly(true)]
        public string robot_name { get; set; }

        [Category("审核"), DisplayName("审核状态")]
        public StateType state { get; set; }

        [Category("审核"), DisplayName("备注"), Description("退回或没收的原因,发给会员的[备注]")]
        public string remark { get; set; }
    }
}
