// Stand-in for the chat-robot host's SDK (Api.Framework): only the members the plug-ins call.
namespace Api.Framework.Enums
{
    /// <summary>
    /// 开 and 开启 are one value, 关 and 关闭 one value: the plug-ins use both names for one switch.
    /// </summary>
    public enum SwitchType
    {
        关 = 0,
        关闭 = 0,
        开 = 1,
        开启 = 1
    }

    /// <summary>
    /// 淘宝 and ALIMAMA are one value.
    /// </summary>
    public enum CpsType
    {
        淘宝 = 1,
        ALIMAMA = 1
    }

    public enum PayType : ushort
    {
        关闭 = 0,
        转账,
        发红包
    }

    public enum PointType
    {
        签到增加,
        钱包转账
    }

    public enum OrderNoticeType
    {
        当前会员,
        一级上级,
        二级上级,
        团长
    }

    /// <summary>
    /// Order states stored in db_status; 1005 (not named here) also counts as pending.
    /// </summary>
    public enum SystemOrderStatus
    {
        订单付款 = 1001,
        订单失效,
        订单退款,
        订单结算
    }
}
