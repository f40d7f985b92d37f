/*
 * Declares the settings for a rebate chat plugin: an integer threshold, three on/off switches, a
 * keyword-search regex and a set of reply templates. The System.ComponentModel attributes describe
 * how each property appears in a property grid. Category groups it, DisplayName labels it and
 * Description explains it, while DefaultValue marks the value the grid treats as unchanged.
 * DefaultValueAttribute never sets a property by itself, so the constructor writes the same values
 * into the properties. Templates carry bracketed placeholders such as [订单号], each listed in the
 * property's Description.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Api.Framework.Enums;
using UI.Framework.Entitys;
namespace TBRebate
{
    [Api.Framework.SDK.Config(Name = "插件-淘宝返利-配置")]
    public class Config
    {

        /// <summary>
        /// Category strings start with "1）、", "2）、" and so on, and display names with "01.", "02.",
        /// so the grid's alphabetical sort shows groups and entries in that numbered order.
        /// Renumber both when inserting a setting. Point is an int that defaults to 20 here and in
        /// the constructor.
        /// </summary>
        [Category("1）、基础设置")]
        [DisplayName("01.主推广位使用条件")]
        [DefaultValue(20)]
        [Description("用户消费积分≥主推广位使用条件,才会使用主推广位,否则均使用副推广位(可以理解为:小号推广位)")]
        public int Point { get; set; }

        /// <summary>
        /// All three switches in this class use the framework's SwitchType enum and default to its
        /// 开 member, both in their DefaultValue attributes and in the constructor.
        /// </summary>
        [Category("2）、关键词搜索")]
        [DisplayName("01.搜索功能")]
        [DefaultValue(SwitchType.开)]
        [Description("为开启时,关键词搜索功能才有效")]
        public SwitchType SearchCustomSwitch { get; set; }

        /// <summary>
        /// The pattern is anchored at the start and takes one trigger word, then an optional
        /// whitespace. It then captures the named group 关键词: two or more characters that are not 吗,
        /// 嘛, 没 or a half- or full-width question mark. For "有没有 手机壳吗" the first alternative 有没有
        /// matches, \s? takes the space and 关键词 captures "手机壳", stopping at 吗. "查a" fails because
        /// the group needs at least two characters. The Description names &lt;关键词&gt; as the group
        /// to keep when editing the pattern.
        /// </summary>
        [Category("2）、关键词搜索")]
        [DisplayName("02.搜索指令")]
        [DefaultValue("^(有没有|有|找|下|查|买)\\s?(?<关键词>[^吗嘛没\\?？]{2,})")]
        [Description("支持正则表达式,正则表达式关键词: <关键词>\r\n如果关键字过长,将进行精准搜索\r\n如果自定义域名,请到主程序中 '系统设置' -> '自定义域名产品库' 设置")]
        public string SearchPrefix { get; set; }

        /// <summary>
        /// Templates use \r\n for line breaks inside the message text. EditorAttribute attaches
        /// UI.Framework's PropertyGridRichText as the UITypeEditor for these long multi-line values
        /// instead of the grid's plain string cell.
        /// </summary>
        [Category("2）、关键词搜索")]
        [DisplayName("03.结果提示")]
        [DefaultValue("一一一一搜 索 消 息一一一一\r\n找到【[关键词]】相关宝贝!\r\n\r\n打开网址复制优惠口令:\r\n[购买地址]\r\n━┉┉┉┉∞┉┉┉┉━\r\n勿用红包付款,否则无法拿返利哦!")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[关键词]、[购买地址]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string PreciseSearchSuccessTip { get; set; }

        [Category("3）、商品查询")]
        [DisplayName("01.智能标题识别")]
        [DefaultValue(SwitchType.开)]
        [Description("智能标题识别功能,开启可以通过标题搜索宝贝")]
        public SwitchType SearchTitleSwitch { get; set; }

        [Category("3）、商品查询")]
        [DisplayName("02.智能图片识别")]
        [DefaultValue(SwitchType.开)]
        [Description("02.智能图片识别功能,开启可以通过宝贝中的二维码搜索宝贝")]
        public SwitchType QRCodeSearchSwitch { get; set; }

        [Category("3）、商品查询")]
        [DisplayName("03.正在搜索宝贝")]
        [DefaultValue("优惠信息查询中.....")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string SearchingTip { get; set; }

        /// <summary>
        /// This template lists only the user and robot variables plus [关键词], unlike the two success
        /// templates that follow, which also take product, price and link placeholders.
        /// </summary>
        [Category("3）、商品查询")]
        [DisplayName("04.无佣金时提示")]
        [DefaultValue("一一一一优 惠 结 束一一一一\r\n活动已结束,暂无其他优惠!\r\n建议您换个宝贝继续查询哦!")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[关键词]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string SearchNoCommissionTip { get; set; }

        /// <summary>
        /// The two success templates differ in their middle lines. This one shows [返利积分], while the
        /// coupon version shows [优惠券金额], [券后返利] and [共节省]. Both default texts link through
        /// [购买中间页地址], although [购买地址], [购买短地址] and [购买淘口令] are also listed as alternatives.
        /// </summary>
        [Category("3）、商品查询")]
        [DisplayName("05.无优惠券时提示")]
        [DefaultValue("一一一一返 利 消 息一一一一\r\n[商品标题]\r\n【宝贝原价】[商品原价] [积分名称]\r\n【返利红包】[返利积分] [积分名称]\r\n\r\n打开网址复制优惠口令:\r\n[购买中间页地址]\r\n━┉┉┉┉∞┉┉┉┉━\r\n勿用红包付款,否则无法拿返利哦!")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[商品标题]、[商品原价]、[商品主图]、[积分名称]、[月销量]、[店铺名称]、[返利积分]、[购买地址]、[购买中间页地址]、[购买短地址]、[购买淘口令]、[共节省]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string SearchSuccessWithoutCouponTip { get; set; }

        [Category("3）、商品查询")]
        [DisplayName("06.有优惠券时提示")]
        [DefaultValue("一一一一返 利 消 息一一一一\r\n[商品标题]\r\n【宝贝原价】[商品原价] [积分名称]\r\n【立即减免】[优惠券金额] [积分名称]\r\n【券后返佣】[券后返利] [积分名称]\r\n【为您节约】[共节省]元\r\n\r\n打开网址复制优惠口令:\r\n[购买中间页地址]\r\n━┉┉┉┉∞┉┉┉┉━\r\n勿用红包付款,否则无法拿返利哦!\r\n下单2分钟后会收到【绑定成功】提示，没有请复制订单编号给我")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[积分名称]、[商品标题]、[商品原价]、[商品主图]、[月销量]、[店铺名称]、[优惠券金额]、[券后返利]、[弃券返利]、[券后价]、[购买地址]、[购买中间页地址]、[购买短地址]、[购买淘口令]、[共节省]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string SearchSuccessWithCouponTip { get; set; }

        /// <summary>
        /// The two binding-failure templates take [订单号] but no product, amount or point
        /// placeholders, unlike the payment, failure, refund and settlement notices after them.
        /// </summary>
        [Category("4）、订单通知")]
        [DisplayName("01.已被其他用户绑定")]
        [DefaultValue("一一一一绑 定 失 败一一一一\r\n抱歉,这个订单号已被其他用户绑定!\r\nPs:如是您的订单,请联系我们处理!")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[订单号]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OccupyOrderErrorTip { get; set; }

        [Category("4）、订单通知")]
        [DisplayName("02.未找到订单号")]
        [DefaultValue("一一一一绑 定 失 败一一一一\r\n抱歉,找不到这个订单!\r\n\r\n可能失败的原因:\r\n①没有通过优惠口令下单!\r\n②使用了节日红包,如:双11\r\n③可能系统延迟,5分钟后重试!")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[订单号]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string NotFoundOrderErrorTip { get; set; }

        [Category("4）、订单通知")]
        [DisplayName("03.订单付款")]
        [DefaultValue("一一一一绑 定 成 功一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n收货后，就可以领取返利红包！\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[商品标题]、[订单号]、[付款金额]、[返利积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderPaymentTip { get; set; }

        /// <summary>
        /// Failure, refund and settlement notices list [子订单号], but the payment notice does
        /// not. Keep each Description matched to its own default text.
        /// </summary>
        [Category("4）、订单通知")]
        [DisplayName("04.订单失效")]
        [DefaultValue("一一一一订 单 失 效一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【子订单号】[子订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n退款或未支付，已经撤销返利!\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[商品标题]、[订单号]、[子订单号]、[付款金额]、[返利积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderFailureTip { get; set; }

        [Category("4）、订单通知")]
        [DisplayName("05.订单退款")]
        [DefaultValue("一一一一维 权 退 款一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【子订单号】[子订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n由于维权退款，已经撤销返利!\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[商品标题]、[订单号]、[子订单号]、[付款金额]、[返利积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderRefundTip { get; set; }

        [Category("4）、订单通知")]
        [DisplayName("06.订单结算")]
        [DefaultValue("一一一一订 单 结 算一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【子订单号】[子订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[商品标题]、[订单号]、[子订单号]、[付款金额]、[返利积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderSettlementTip { get; set; }

        /// <summary>
        /// The three commission templates share one layout. They differ only in which commission
        /// placeholder fills the 【付款金额】 line: [一级提成积分], [二级提成积分] or [群负责人提成积分].
        /// </summary>
        [Category("4）、订单通知")]
        [DisplayName("07.一级代理获得提成")]
        [DefaultValue("一一一一获 得 提 成一一一一\r\n【下级昵称】[下级昵称]\r\n【付款金额】[一级提成积分] [积分名称]\r\n【剩余积分】[剩余积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[下级昵称]、[一级提成积分]、[返利积分]、[剩余积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderSettlement_OneLevelTip { get; set; }

        [Category("4）、订单通知")]
        [DisplayName("08.二级代理获得提成")]
        [DefaultValue("一一一一获 得 提 成一一一一\r\n【下级昵称】[下级昵称]\r\n【付款金额】[二级提成积分] [积分名称]\r\n【剩余积分】[剩余积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[下级昵称]、[二级提成积分]、[剩余积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderSettlement_TwoLevelTip { get; set; }

        [Category("4）、订单通知")]
        [DisplayName("09.群负责人获得提成")]
        [DefaultValue("一一一一获 得 提 成一一一一\r\n【下级昵称】[下级昵称]\r\n【付款金额】[群负责人提成积分] [积分名称]\r\n【剩余积分】[剩余积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)")]
        [Description("支持变量：[机器人账号]、[机器人昵称]、[账号]、[昵称]、[下级昵称]、[群负责人提成积分]、[剩余积分]、[积分名称]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string OrderSettlement_LeaderTip { get; set; }

        /// <summary>
        /// Each assignment repeats the matching DefaultValue argument character for character. If
        /// the two drift apart, a new Config starts with the constructor's value while the grid's
        /// reset and non-default highlighting follow the attribute. The assignments are
        /// independent, so their order does not matter.
        /// </summary>
        public Config()
        {
            Point = 20;
            SearchTitleSwitch = SwitchType.开;
            QRCodeSearchSwitch = SwitchType.开;
            // Both this literal and the attribute are C# regular strings, so "\\s" and "\\?" reach
            // the regex engine as \s and \?. An edit to one copy must be made in the other.
            SearchPrefix = "^(有没有|有|找|下|查|买)\\s?(?<关键词>[^吗嘛没\\?？]{2,})";
            SearchCustomSwitch = SwitchType.开;
            // This search template and the product templates below keep the attribute defaults'
            // exact text, including the \r\n breaks and the divider lines.
            PreciseSearchSuccessTip = "一一一一搜 索 消 息一一一一\r\n找到【[关键词]】相关宝贝!\r\n\r\n打开网址复制优惠口令:\r\n[购买地址]\r\n━┉┉┉┉∞┉┉┉┉━\r\n勿用红包付款,否则无法拿返利哦!";
            SearchingTip = "优惠信息查询中.....";
            SearchSuccessWithCouponTip = "一一一一返 利 消 息一一一一\r\n[商品标题]\r\n【宝贝原价】[商品原价] [积分名称]\r\n【立即减免】[优惠券金额] [积分名称]\r\n【券后返佣】[券后返利] [积分名称]\r\n【为您节约】[共节省]元\r\n\r\n打开网址复制优惠口令:\r\n[购买中间页地址]\r\n━┉┉┉┉∞┉┉┉┉━\r\n勿用红包付款,否则无法拿返利哦!\r\n下单2分钟后会收到【绑定成功】提示，没有请复制订单编号给我";
            SearchSuccessWithoutCouponTip = "一一一一返 利 消 息一一一一\r\n[商品标题]\r\n【宝贝原价】[商品原价] [积分名称]\r\n【返利红包】[返利积分] [积分名称]\r\n\r\n打开网址复制优惠口令:\r\n[购买中间页地址]\r\n━┉┉┉┉∞┉┉┉┉━\r\n勿用红包付款,否则无法拿返利哦!";
            SearchNoCommissionTip = "一一一一优 惠 结 束一一一一\r\n活动已结束,暂无其他优惠!\r\n建议您换个宝贝继续查询哦!";
            OrderPaymentTip = "一一一一绑 定 成 功一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n收货后，就可以领取返利红包！\r\n发送关键词：账单 (可查详细信息)";
            // The failure, refund and settlement defaults share the same body lines and differ
            // only in heading and closing text.
            OrderFailureTip = "一一一一订 单 失 效一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【子订单号】[子订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n退款或未支付，已经撤销返利!\r\n发送关键词：账单 (可查详细信息)";
            OrderRefundTip = "一一一一维 权 退 款一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【子订单号】[子订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n由于维权退款，已经撤销返利!\r\n发送关键词：账单 (可查详细信息)";
            OrderSettlementTip = "一一一一订 单 结 算一一一一\r\n[商品标题]\r\n【订单编号】[订单号]\r\n【子订单号】[子订单号]\r\n【付款金额】[付款金额] 元\r\n【返利积分】[返利积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)";
            OccupyOrderErrorTip = "一一一一绑 定 失 败一一一一\r\n抱歉,这个订单号已被其他用户绑定!\r\nPs:如是您的订单,请联系我们处理!";
            NotFoundOrderErrorTip = "一一一一绑 定 失 败一一一一\r\n抱歉,找不到这个订单!\r\n\r\n可能失败的原因:\r\n①没有通过优惠口令下单!\r\n②使用了节日红包,如:双11\r\n③可能系统延迟,5分钟后重试!";
            // The last three assignments set the commission templates for the first level, the
            // second level and the group leader, in that order.
            OrderSettlement_OneLevelTip = "一一一一获 得 提 成一一一一\r\n【下级昵称】[下级昵称]\r\n【付款金额】[一级提成积分] [积分名称]\r\n【剩余积分】[剩余积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)";
            OrderSettlement_TwoLevelTip = "一一一一获 得 提 成一一一一\r\n【下级昵称】[下级昵称]\r\n【付款金额】[二级提成积分] [积分名称]\r\n【剩余积分】[剩余积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)";
            OrderSettlement_LeaderTip = "一一一一获 得 提 成一一一一\r\n【下级昵称】[下级昵称]\r\n【付款金额】[群负责人提成积分] [积分名称]\r\n【剩余积分】[剩余积分] [积分名称]\r\n一一一一一一一一一一一一一\r\n发送关键词：兑换 (可兑换现金哦)\r\n发送关键词：账单 (可查详细信息)";
        }
    }
}
