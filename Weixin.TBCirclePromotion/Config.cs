/*
 * Holds the circle promotion settings shown in the settings grid by category and display name.
 * These cover automatic gathering and its trigger count, posting windows, the interval, goods per
 * post, post text, goods caption and follow-up comment. The constructor sets the same values the
 * DefaultValue attributes name, so a new object already holds the defaults. RecordSendTime is
 * hidden from the grid.
 */
using Api.Framework.Enums;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using UI.Framework.Entitys;
using Weixin.TBCirclePromotion.Control;

namespace Weixin.TBCirclePromotion
{
    [Api.Framework.SDK.Config(Name = "插件-淘宝朋友圈推广-配置")]
    public class Config
    {
        [Category("1）、商品采集"), DisplayName("01.自动采集"), Description("开启时,待推广商品不多于采集触发数量就自动采集商品")]
        [DefaultValue(SwitchType.开)]
        public SwitchType Switch { get; set; }

        /// <summary>
        /// Per its description, with the default 5, five waiting goods start gathering and six do
        /// not.
        /// </summary>
        [Category("1）、商品采集"), DisplayName("02.采集触发数量"), Description("待推广商品数量小于或等于该值时开始采集")]
        [DefaultValue(5)]
        public int GatherTouchNum { get; set; }

        /// <summary>
        /// Each window is "start-end" within one day, e.g. 08:00-12:00.
        /// </summary>
        [Category("2）、朋友圈推广"), DisplayName("01.推广时间段"), Description("每行一个时间段,格式：开始-结束,例如 08:00-12:00")]
        [Editor(typeof(ArrayControl), typeof(UITypeEditor))]
        public string[] SendTaskTimes { get; set; }

        [Category("2）、朋友圈推广"), DisplayName("02.推广间隔(分钟)"), Description("两次朋友圈推广至少间隔的分钟数")]
        [DefaultValue(60)]
        public int Interval_Circle { get; set; }

        [Category("2）、朋友圈推广"), DisplayName("03.每次推广商品数"), Description("每条朋友圈推广的商品数量(图片数量)")]
        [DefaultValue(3)]
        public int SendGoodsImageNum { get; set; }

        [Category("2）、朋友圈推广"), DisplayName("04.朋友圈文案"), Description("朋友圈的文字内容")]
        [DefaultValue("今日好物推荐,扫码领券购买!")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string Content_Circle { get; set; }

        /// <summary>
        /// An empty caption falls back to the goods description; the placeholders listed are the
        /// ones offered.
        /// </summary>
        [Category("2）、朋友圈推广"), DisplayName("05.商品文案"), Description("商品图片上的文案,为空时使用商品描述\r\n支持变量：[商品标题]、[商品描述]、[已售数量]、[店铺名称]、[优惠券金额]、[优惠券数量]、[商品单价]、[劵后价]、[购买地址]")]
        [DefaultValue("[商品标题]\r\n【原价】[商品单价]元 【券后价】[劵后价]元\r\n[商品描述]")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string Goods_Desc { get; set; }

        /// <summary>
        /// An empty value means no follow-up comment is posted.
        /// </summary>
        [Category("2）、朋友圈推广"), DisplayName("06.追加评论"), Description("发朋友圈后追加的评论,为空时不评论")]
        [DefaultValue("长按图片识别二维码,领券后购买更优惠哦~")]
        [Editor(typeof(PropertyGridRichText), typeof(UITypeEditor))]
        public string AdditionalComment { get; set; }

        /// <summary>
        /// Time of the last post, kept by the timer job.
        /// </summary>
        [Browsable(false)]
        public DateTime RecordSendTime { get; set; }

        /// <summary>
        /// Every value here must match its DefaultValue attribute.
        /// </summary>
        public Config()
        {
            // PropertyGrid marks a value differing from its DefaultValue as changed and resets to
            // the attribute's value, so these must agree.
            Switch = SwitchType.开;
            GatherTouchNum = 5;
            // This array has no DefaultValue attribute, so the two windows come only from here.
            SendTaskTimes = new[] { "08:00-12:00", "18:00-22:00" };
            Interval_Circle = 60;
            SendGoodsImageNum = 3;
            Content_Circle = "今日好物推荐,扫码领券购买!";
            Goods_Desc = "[商品标题]\r\n【原价】[商品单价]元 【券后价】[劵后价]元\r\n[商品描述]";
            AdditionalComment = "长按图片识别二维码,领券后购买更优惠哦~";
        }
    }
}
