/*
 * Holds the point-management plugin's settings as one object whose properties a property grid
 * shows in five Category sections: check-in, point query, Alipay binding, withdrawal and WeChat
 * automatic transfer. Properties ending in _CMD hold regular expressions matched against chat
 * messages. Properties ending in Tip hold reply templates; the bracketed tokens each template may
 * use are listed in its Description, and \r\n marks a line break. Numeric properties set reward
 * ranges, withdrawal limits and transfer caps. The constructor assigns every property, because a
 * DefaultValue attribute never sets a value itself.
 */
using Api.Framework.Enums;
using Api.Framework.SDK;
using PointManage.Entitys;
using System.ComponentModel;

namespace PointManage
{
    /// <summary>
    /// The ConfigAttribute Name labels this settings class for the SDK. A property grid sorts
    /// categories and properties alphabetically, so the "1）"…"5）" Category prefixes and the "01."
    /// DisplayName prefixes are what keep the sections and their entries in this order.
    /// </summary>
    [ConfigAttribute(Name = "插件-积分管理-配置")]
    public class Config
    {
        /// <summary>
        /// Check-in is enabled by default (SwitchType.开启).
        /// </summary>
        [Category("1）、签到设置"), DisplayName("01.签到开关"), Description("签到开关设置")]
        [DefaultValue(SwitchType.开启)]
        public SwitchType Checkin_Switch { get; set; }

        /// <summary>
        /// The ^ and $ anchors mean the whole message must be exactly 签到 or 打卡, so "签到啦" does not
        /// match. The Editor attribute swaps in the PropertyGridRichText editor for editing this
        /// string in the grid.
        /// </summary>
        [Category("1）、签到设置"), DisplayName("02.签到指令"), Description("签到指令,支持正则表达")]
        [DefaultValue("^(签到|打卡)$"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string Checkin_CMD { get; set; }

        /// <summary>
        /// Lower bound of the check-in reward range, paired with Checkin_Reward_Max. The defaults
        /// span 0.01 to 0.05 points; keep Min no greater than Max when changing either.
        /// </summary>
        [Category("1）、签到设置"), DisplayName("03.最小奖励"), Description("签到奖励积分区间最小值")]
        [DefaultValue(0.01d)]
        public double Checkin_Reward_Min { get; set; }

        /// <summary>
        /// Upper bound of the same check-in reward range; the default is five times the minimum.
        /// </summary>
        [Category("1）、签到设置"), DisplayName("04.最大奖励"), Description("签到奖励积分区间最大值")]
        [DefaultValue(0.05d)]
        public double Checkin_Reward_Max { get; set; }


        /// <summary>
        /// Template for a successful check-in reply. Its default uses [签到奖励], [连续签到次数], [总共签到次数],
        /// [剩余积分], [积分名称] and [每日语录], all drawn from the token list in the Description.
        /// </summary>
        [Category("1）、签到设置"), DisplayName("05.签到成功"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[签到奖励]、[连续签到次数]、[总共签到次数]、[剩余积分]、[积分名称]、[每日语录]、[连续签到次数]")]
        [DefaultValue("一一一一签 到 成 功一一一一\r\n【获得奖励】[签到奖励] [积分名称]\r\n【连续签到】[连续签到次数] 次\r\n【签到次数】[总共签到次数] 次\r\n【剩余积分】[剩余积分] [积分名称]\r\n【每日语录】[每日语录]"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string CheckinSuccessTip { get; set; }

        /// <summary>
        /// Reply for a second check-in on the same day; per the Description it may use only the
        /// account and nickname tokens.
        /// </summary>
        [Category("1）、签到设置"), DisplayName("06.重复签到"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]")]
        [DefaultValue("一一一一签 到 失 败一一一一\r\n每日只可以签到一次哦,不要重复签到哦!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string CheckinRepeatTip { get; set; }



        /// <summary>
        /// Anchored like the check-in command: only a message that is exactly one of these six
        /// words matches, so "查积分" would not.
        /// </summary>
        [Category("2）、积分设置"), DisplayName("01.查询指令"), Description("用户查看个人积分信息")]
        [DefaultValue("^(余额|积分|账单|信息|明细|个人信息)$"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string CheckUserPoint_CMD { get; set; }

        /// <summary>
        /// Besides the point balances, this template offers pending-settlement count and amount
        /// tokens for three shopping platforms and for their combined total.
        /// </summary>
        [Category("2）、积分设置"), DisplayName("02.查询成功"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[剩余积分]、[累计积分]、[积分名称]、[拼多多待结算数量]、[拼多多待结算金额]、[淘宝待结算数量]、[淘宝待结算金额]、[京东待结算数量]、[京东待结算金额]、[待结算总数数量]、[待结算总数金额]")]
        [DefaultValue("一一一一查 询 成 功一一一一\r\n【剩余积分】[剩余积分] [积分名称]\r\n【累计获得】[累计积分] [积分名称]\r\n一一一一订 单 相 关一一一一\r\n【多多待结】[拼多多待结算数量]笔/[拼多多待结算金额]元\r\n【淘宝待结】[淘宝待结算数量]笔/[淘宝待结算金额]元\r\n【京东待结】[京东待结算数量]笔/[京东待结算金额]元\r\n【待结汇总】[待结算总数数量]笔/[待结算总数金额]元\r\n一一一一一一一一一一一一一\r\n收货后延迟2-5天,会自动给您结算!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string CheckPointSuccessTip { get; set; }



        /// <summary>
        /// The pattern has two named groups, 账号 and 名称, with lazy .+? and \s+ separators. For "绑定
        /// abc 李四", 账号 is "abc" and 名称 is "李四". For "绑定 a b c", 账号 stops at "a" and the trailing $
        /// forces 名称 to take "b c", so any extra spaces end up in the name. A replacement pattern
        /// should keep both group names.
        /// </summary>
        [Category("3）、支付宝设置"), DisplayName("01.绑定指令"), Description("用户绑定支付宝，支持正则表达式\r\n正则变量别名：<账号>、<名称> 【 账户：支付宝账号 ; 名称：支付宝名称 】\r\n作用于：绑定支付宝、修改支付宝 操作\r\n")]
        [DefaultValue(@"^绑定\s+(?<账号>.+?)\s+(?<名称>.+?)$"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string Alipay_Bind_CMD { get; set; }

        /// <summary>
        /// Echoes the bound Alipay name and account back so the user can check them.
        /// </summary>
        [Category("3）、支付宝设置"), DisplayName("02.绑定成功"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[支付宝姓名]、[支付宝账号]")]
        [DefaultValue("一一一一绑 定 成 功一一一一\r\n【姓名】[支付宝姓名]\r\n【账号】[支付宝账号]\r\n一一一一一一一一一一一一一\r\n请核对信息,如果有误,请重新绑定!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string AlipayBindSuccessTip { get; set; }



        /// <summary>
        /// Anchored, so only a bare 兑换, 提现 or 转账 starts a withdrawal request.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("01.兑换指令"), Description("积分提现指令")]
        [DefaultValue("^(兑换|提现|转账)$"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string Exchange_CMD { get; set; }

        /// <summary>
        /// Per-request minimum withdrawal in points (default 1). The Description says a user below
        /// it cannot withdraw. ExchangeErrorTip offers [最低提现额度] to show this threshold.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("02.每次最低提现额度"), Description("每次最低提现额度,低于这个金额的用户无法执行提现操作")]
        [DefaultValue(1.0d)]
        public double Exchange_Min_Point { get; set; }

        /// <summary>
        /// Per-request maximum withdrawal; the default of 100 is higher than
        /// Exchange_Transmatic_Maxpoint's 40.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("03.每次最高提现额度"), Description("每次最高提现额度")]
        [DefaultValue(100d)]
        public double Exchange_Max_Point { get; set; }

        /// <summary>
        /// Stored as long. Caps how many withdrawals one user may make per day (default 1).
        /// ExchangeInsufficientNumTip offers [兑换次数] to show the count.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("04.每日对多兑换次数"), Description("每位用户当天最多提现的次数")]
        [DefaultValue(1L)]
        public long Exchange_Num { get; set; }

        /// <summary>
        /// Request-time templates such as this one and ExchangeUntreatedTip use the [提现金额] token.
        /// The review-outcome templates further down use [兑换金额] instead, so keep each token in its
        /// own group when editing.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("05.申请成功"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[提现金额]、[剩余积分]、[积分名称]")]
        [DefaultValue("一一一一申 请 成 功一一一一\r\n【申请金额】[提现金额][积分名称]\r\n【剩余金额】[剩余积分][积分名称]\r\n一一一一一一一一一一一一一\r\n客服会在24小时内处理,节假日会有延迟!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeSuccessTip { get; set; }

        [Category("4）、提现设置"), DisplayName("06.申请失败-未绑定支付宝"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]")]
        [DefaultValue("一一一一兑 换 失 败一一一一\r\n请告诉我们您的支付宝收款账号!\r\n\r\n指令：绑定 支付宝账号 姓名\r\n例如：绑定 18100000000 张三 \r\n一一一一一一一一一一一一一\r\n绑定成功后,再重新申请提现哦"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeUnBindAlipayTip { get; set; }

        /// <summary>
        /// Per the Description, this reply is for a user whose previous request has not been
        /// processed yet.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("07.申请失败-重复提交"), Description("上一笔未处理，不予申请二次兑换\r\n        支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[提现金额]、[积分名称]")]
        [DefaultValue("一一一一兑 换 失 败一一一一\r\n您有[提现金额][积分名称]正在审核,请耐心等待!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeUntreatedTip { get; set; }

        [Category("4）、提现设置"), DisplayName("08.申请失败-积分不足"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[剩余积分]、[最低提现额度]、[积分名称]")]
        [DefaultValue("一一一一兑 换 失 败一一一一\r\n您当前有[剩余积分][积分名称],最低[最低提现额度][积分名称]才可以提现!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeErrorTip { get; set; }

        [Category("4）、提现设置"), DisplayName("09.申请失败-次数不足"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[兑换次数]")]
        [DefaultValue("一一一一兑 换 失 败一一一一\r\n您今日已兑换[兑换次数]次,已达到上限,请明天再兑换!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeInsufficientNumTip { get; set; }

        /// <summary>
        /// Reply when a reviewed request is returned; [备注] carries the review note, which
        /// ExchangeStateForm clears if the review is not saved.
        /// </summary>
        [Category("4）、提现设置"), DisplayName("10.提现失败-审核未过退回"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[兑换金额]、[积分名称]、[备注]")]
        [DefaultValue("一一一一兑 换 失 败一一一一\r\n您申请的[兑换金额][积分名称]已退回!\r\n原因:[备注]"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeReturnTip { get; set; }

        [Category("4）、提现设置"), DisplayName("11.提现失败-审核未过没收"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[兑换金额]、[积分名称]")]
        [DefaultValue("一一一一兑 换 失 败一一一一\r\n您申请的[兑换金额][积分名称]已没收!\r\n原因:[备注]"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeConfiscateTip { get; set; }

        [Category("4）、提现设置"), DisplayName("12.提现成功-通过审核"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[兑换金额]、[积分名称]")]
        [DefaultValue("一一一一兑 换 成 功一一一一\r\n您申请的[兑换金额][积分名称]已发放,请注意查收!\r\n\r\nPs:如未收到,请及时给我们留言!"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeAdoptTip { get; set; }



        /// <summary>
        /// Selects the WeChat payout mode. The Description lists three options, and the default,
        /// 关闭, turns automatic transfer off.
        /// </summary>
        [Category("5）、提现设置 - 微信自动转账设置"), DisplayName("01.支付方式"), Description("兑换支付方式：\r\n1)、关闭\r\n2)、转账\r\n3)、发红包")]
        [DefaultValue(PayType.关闭)]
        public PayType Exchange_PayType { get; set; }

        /// <summary>
        /// Per-transfer cap in points for automatic WeChat payout (default 40).
        /// </summary>
        [Category("5）、提现设置 - 微信自动转账设置"), DisplayName("02.最高额度"), Description("微信自动转账,单笔最高兑换上限")]
        [DefaultValue(40d)]
        public double Exchange_Transmatic_Maxpoint { get; set; }

        /// <summary>
        /// Per-robot daily total for automatic payouts (default 1000). The Description describes it
        /// as an anti-abuse limit on spending per WeChat account.
        /// </summary>
        [Category("5）、提现设置 - 微信自动转账设置"), DisplayName("03.每日每个机器人最多支付"), Description("微信自动转账,每日最高兑换金额 (防作弊设置,每天每个微信最多支出多少钱,防止被撸羊毛)")]
        [DefaultValue(1000.0d)]
        public double Exchange_Transmatic_SumPoint { get; set; }

        [Category("5）、提现设置 - 微信自动转账设置"), DisplayName("04.转账成功"), Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[兑换金额]、[积分名称]")]
        [DefaultValue("一一一一兑 换 成 功一一一一\r\n您申请的[兑换金额][积分名称]已发放,请注意查收!\r\n\r\nPs:请及时查询微信红包"), Editor(typeof(UI.Framework.Entitys.PropertyGridRichText), typeof(System.Drawing.Design.UITypeEditor))]
        public string ExchangeTransmaticTip { get; set; }



        /// <summary>
        /// Assigns each property the same value its DefaultValue attribute names. A DefaultValue
        /// attribute only tells the grid and serializers what counts as default, so if a default
        /// changes, change both places.
        /// </summary>
        public Config()
        {
            Checkin_Switch = SwitchType.开启;
            Checkin_CMD = "^(签到|打卡)$";
            Checkin_Reward_Min = 0.01d;
            Checkin_Reward_Max = 0.05d;
            CheckinSuccessTip = "一一一一签 到 成 功一一一一\r\n【获得奖励】[签到奖励] [积分名称]\r\n【连续签到】[连续签到次数] 次\r\n【签到次数】[总共签到次数] 次\r\n【剩余积分】[剩余积分] [积分名称]\r\n【每日语录】[每日语录]";
            CheckinRepeatTip = "一一一一签 到 失 败一一一一\r\n每日只可以签到一次哦,不要重复签到哦!";

            Alipay_Bind_CMD = @"^绑定\s+(?<账号>.+?)\s+(?<名称>.+?)$";

            CheckUserPoint_CMD = "^(余额|积分|账单|信息|明细|个人信息)$";
            CheckPointSuccessTip = "一一一一查 询 成 功一一一一\r\n【剩余积分】[剩余积分] [积分名称]\r\n【累计获得】[累计积分] [积分名称]\r\n一一一一订 单 相 关一一一一\r\n【多多待结】[拼多多待结算数量]笔/[拼多多待结算金额]元\r\n【淘宝待结】[淘宝待结算数量]笔/[淘宝待结算金额]元\r\n【京东待结】[京东待结算数量]笔/[京东待结算金额]元\r\n【待结汇总】[待结算总数数量]笔/[待结算总数金额]元\r\n一一一一一一一一一一一一一\r\n收货后延迟2-5天,会自动给您结算!";

            AlipayBindSuccessTip = "一一一一绑 定 成 功一一一一\r\n【姓名】[支付宝姓名]\r\n【账号】[支付宝账号]\r\n一一一一一一一一一一一一一\r\n请核对信息,如果有误,请重新绑定!";

            Exchange_CMD = "^(兑换|提现|转账)$";
            Exchange_Num = 1L;
            Exchange_Min_Point = 1.0d;
            Exchange_Max_Point = 100d;
            Exchange_PayType = PayType.关闭;
            Exchange_Transmatic_Maxpoint = 40d;
            Exchange_Transmatic_SumPoint = 1000.0d;
            ExchangeUnBindAlipayTip = "一一一一兑 换 失 败一一一一\r\n请告诉我们您的支付宝收款账号!\r\n\r\n指令：绑定 支付宝账号 姓名\r\n例如：绑定 18100000000 张三 \r\n一一一一一一一一一一一一一\r\n绑定成功后,再重新申请提现哦";
            ExchangeSuccessTip = "一一一一申 请 成 功一一一一\r\n【申请金额】[提现金额][积分名称]\r\n【剩余金额】[剩余积分][积分名称]\r\n一一一一一一一一一一一一一\r\n客服会在24小时内处理,节假日会有延迟!";
            ExchangeErrorTip = "一一一一兑 换 失 败一一一一\r\n您当前有[剩余积分][积分名称],最低[最低提现额度][积分名称]才可以提现!";
            ExchangeReturnTip = "一一一一兑 换 失 败一一一一\r\n您申请的[兑换金额][积分名称]已退回!\r\n原因:[备注]";
            ExchangeAdoptTip = "一一一一兑 换 成 功一一一一\r\n您申请的[兑换金额][积分名称]已发放,请注意查收!\r\n\r\nPs:如未收到,请及时给我们留言!";
            ExchangeInsufficientNumTip = "一一一一兑 换 失 败一一一一\r\n您今日已兑换[兑换次数]次,已达到上限,请明天再兑换!";
            ExchangeUntreatedTip = "一一一一兑 换 失 败一一一一\r\n您有[提现金额][积分名称]正在审核,请耐心等待!";
            ExchangeTransmaticTip = "一一一一兑 换 成 功一一一一\r\n您申请的[兑换金额][积分名称]已发放,请注意查收!\r\n\r\nPs:请及时查询微信红包";
            ExchangeConfiscateTip = "一一一一兑 换 失 败一一一一\r\n您申请的[兑换金额][积分名称]已没收!\r\n原因:[备注]";
        }
    }
}
