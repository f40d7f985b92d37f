/*
 * Timer task that posts goods to WeChat Moments. Each run first checks the configured time windows
 * and the minimum interval since the last recorded send. It then deletes goods older than 15 days
 * and loads the newest rows with state 1. For every online TBHELPER client with a robot record and
 * an Alimama binding, it builds one post of template text plus QR images, sends it, and optionally
 * comments on it. If any client sent, the loaded goods are marked promoted and the send time is
 * saved; gathering is then triggered when few state-1 rows remain.
 */
using Api.Framework;
using Api.Framework.Cps;
using Api.Framework.Model;
using Api.Framework.SDK;
using Api.Framework.Tools;
using Chat.Framework;
using Chat.Framework.WXSdk.Implement;
using Easy4net.Context;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Weixin.TBCirclePromotion.Entitys;

namespace Weixin.TBCirclePromotion
{
    class SendCircleFriendThread : TimerTask
    {
        private CircleFriends.TbApi tb_api = new CircleFriends.TbApi();

        private AnalyzeGoods analyzeGoods = new AnalyzeGoods();

        /// <summary>
        /// The same builder is reused for every client, so it is cleared before each post is built.
        /// </summary>
        private readonly StringBuilder strb = new StringBuilder();

        /// <summary>
        /// Reset at the start of every database pass; becomes true once any client's post is sent.
        /// </summary>
        private bool isSend = false;

        private bool isSendTime = false;

        public override void Run(object state, bool timedOut)
        {
            isSendTime = false;
            var now = DateTime.Now;
            for (var i = 0; i < TbCirclePromotionPlugin.Config.SendTaskTimes.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(TbCirclePromotionPlugin.Config.SendTaskTimes[i]))
                {
                    // An entry such as "09:00-12:00" splits into two parts, and each part parses
                    // to today's date at that time. An entry like "22:00-02:00" gives a start
                    // later than its end, so it never matches. A part DateTime.Parse cannot read
                    // throws here, before the try block below.
                    var time = TbCirclePromotionPlugin.Config.SendTaskTimes[i].Trim().Split('-');
                    if (time.Length == 2)
                    {
                        var start = DateTime.Parse(time[0].Trim()); var end = DateTime.Parse(time[1].Trim());
                        if (start <= now && now <= end)
                        {
                            isSendTime = true; break;
                        }
                    }
                }
            }
            if (!isSendTime) return;
            // Example: with the last send at 10:00, an interval of 30 and the time now 10:20, 20
            // minutes < 30, so nothing is sent.
            if ((DateTime.Now - TbCirclePromotionPlugin.Config.RecordSendTime).TotalMinutes < TbCirclePromotionPlugin.Config.Interval_Circle) return;
            try
            {
                var session = ApiClient.GetSession();
                // Removes rows whose cur_time is on or before midnight fifteen days before today.
                session.ExcuteSQL("Delete from fl_plugin_tbcirclepromotion_goodsinfos where cur_time <= @time", new { time = DateTime.Today.AddDays(-15) });
                isSend = false;
                // Newest rows come first. A configured count of zero or less is raised to 1, so at
                // least one row is requested.
                var goods = session.Find<fl_plugin_tbcirclepromotion_goodsinfos>(string.Format("select * from fl_plugin_tbcirclepromotion_goodsinfos where state = 1 order by cur_time desc limit {0}", TbCirclePromotionPlugin.Config.SendGoodsImageNum <= 0 ? 1 : TbCirclePromotionPlugin.Config.SendGoodsImageNum));
                if (goods != null && goods.Count > 0)
                {
                    foreach (var cl in ChatClient.WXClient.Values)
                    {
                        try
                        {
                            if (cl.WeixinType == WeixinType.TBHELPER && cl.Status == WxStatus.Online)
                            {
                                var robot = session.FindRobotInfo(cl.WeixinHao, ChatType.Group, false);
                                if (robot != null)
                                {
                                    // Only the first binding row for this robot is used.
                                    var tb_info = session.Find<fl_plugin_tbcirclepromotion_tbtgw>("select * from fl_plugin_tbcirclepromotion_tbtgw where robot_id = @robot_id", new { robot_id = robot.id }).FirstOrDefault();
                                    if (tb_info != null)
                                    {
                                        var host = CpsClient.Members.FirstOrDefault(f => f.cpstype == Api.Framework.Enums.CpsType.ALIMAMA && f.username == tb_info.pid_cps_name);
                                        if (host != null)
                                        {
                                            var api = CpsClient.CreateAlimamaRequest(host);
                                            // Skips this client without setting isSend.
                                            if (api == null) continue;

                                            strb.Length = 0;
                                            strb.AppendLine(TbCirclePromotionPlugin.Config.Content_Circle);
                                            for (var i = 0; i < goods.Count; i++)
                                            {
                                                // Goods are looked up again with this binding's
                                                // account and PID; goods that return null are left
                                                // out of the post.
                                                var goods_info = analyzeGoods.FindGoodsInfoToGoodsId(goods[i].goods_id, Enums.GoodsSourceType.对象, tb_info.pid_cps_name, tb_info.pid);
                                                if (goods_info == null) continue;
                                                var tb_pwd = tb_api.GetTklUrl(api, tb_api.GetShortUrl(api, goods_info.shopping_url), goods_info.goods_name, goods_info.goods_thumbnail_url);
                                                var short_url = ApiClient.ShortURL(api.ComposeTbClick(goods_info.goods_id, goods_info.goods_thumbnail_url, tb_pwd, goods_info.shopping_url));
                                                // Example: 50 - 20 gives "30", which is used both in
                                                // the template and in the QR image.
                                                var discount_price = (goods_info.normal_price - goods_info.coupon_discount).ToString();
                                                // A blank template means the raw goods description
                                                // is used. Otherwise each bracketed placeholder is
                                                // replaced with the goods' values.
                                                var content = string.IsNullOrWhiteSpace(TbCirclePromotionPlugin.Config.Goods_Desc) ? goods_info.goods_desc : TbCirclePromotionPlugin.Config.Goods_Desc.Replace("[商品标题]", goods_info.goods_name).Replace("[商品描述]", goods_info.goods_desc).Replace("[已售数量]", goods_info.sold_quantity.ToString())
                                                    .Replace("[店铺名称]", goods_info.mall_name).Replace("[优惠券金额]", goods_info.coupon_discount.ToString()).Replace("[优惠券数量]", goods_info.coupon_remain_quantity.ToString()).Replace("[商品单价]", goods_info.normal_price.ToString()).Replace("[劵后价]", discount_price).Replace("[购买地址]", short_url);
                                                // The filled text is passed to GetQRImage rather
                                                // than added to the post; only the returned path
                                                // goes into the post as an image marker.
                                                var path = ApiClient.GetQRImage(goods_info.goods_name, content, goods_info.normal_price.ToString(), discount_price, goods_info.coupon_discount.ToString(), goods_info.goods_thumbnail_url, short_url, "");
                                                strb.Append("[图片=" + path + "]");
                                            }
                                            var temp_result = cl.SendCircle(strb.ToString());
                                            if (!string.IsNullOrWhiteSpace(TbCirclePromotionPlugin.Config.AdditionalComment))
                                            {
                                                // After the CDATA wrappers are removed, the post id
                                                // is read as the first 15+ digit number inside <id>;
                                                // with no match, no comment is sent.
                                                var match = Regex.Match(temp_result.Replace("<![CDATA[", "").Replace("]]>", ""), "<id>(?<id>\\d{15,})</id>");
                                                if (match.Success) cl.SendCircleComment(cl.User.Username, match.Groups["id"].Value, TbCirclePromotionPlugin.Config.AdditionalComment);
                                            }
                                            // This is set even if every goods lookup returned null
                                            // and the post carried only the heading text.
                                            isSend = true;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception es)
                        {
                            // A failure is logged for this client only, and the loop moves on to
                            // the next client.
                            EventClient.OnEvent(this, "淘宝推广：" + cl.WeixinHao + ",朋友圈推广失败," + es.Message);
                        }
                    }
                    if (isSend)
                    {
                        // Every loaded row is marked, including ones skipped for this client or
                        // for every client.
                        for (var i = 0; i < goods.Count; i++)
                        {
                            goods[i].state = Enums.StateType.已推广;
                            session.Update(goods[i]);
                        }
                        // The saved time is what the interval check at the top of Run compares
                        // against.
                        TbCirclePromotionPlugin.Config.RecordSendTime = DateTime.Now;
                        Util.Save(TbCirclePromotionPlugin.Config, "");
                    }
                }
                if (TbCirclePromotionPlugin.Config.Switch == Api.Framework.Enums.SwitchType.开)
                {
                    // Runs even when no goods were loaded. When the count of state-1 rows is at or
                    // below GatherTouchNum, gathering of new goods starts.
                    int num = int.Parse(session.FindRow("select count(*) as num from fl_plugin_tbcirclepromotion_goodsinfos where state = 1", new { })[0].ToString());
                    if (num <= TbCirclePromotionPlugin.Config.GatherTouchNum)
                        analyzeGoods.GatherFactory();
                }
            }
            catch (Exception es)
            {
                // Catches database and gathering failures for the whole run; the next timer tick
                // tries again from the start.
                EventClient.OnEvent(this, "淘宝推广：" + es.Message);
            }
        }
    }
}
