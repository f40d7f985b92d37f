/*
 * Runs Taobao rebate handling for a chat robot host. Start makes sure the promotion-slot table
 * exists, loads the static Config, and attaches two SDK handlers; Stop detaches them and closes
 * the editor form. Incoming chat messages either claim an order by its 18-digit number, or go
 * through keyword, title, URL or QR-code matching that calls the Alimama/Taobao APIs and replies
 * with coupon and rebate details. Order notices send a templated tip to the buyer, the buyer's
 * uplines or the leader. Every handler reads Config, so Config must be loaded before the handlers
 * are attached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Api.Framework;
using Api.Framework.Cps;
using Api.Framework.Enums;
using Api.Framework.Events;
using Api.Framework.Model;
using Api.Framework.SDK;
using Api.Framework.Tools;
using CsharpHttpHelper;
using Easy4net;
using Easy4net.Context;
using TBRebate.Entitys;
using TBRebate.Properties;

namespace TBRebate
{
    /// <summary>
    /// 淘宝返利插件入口类
    /// </summary>
    public class TbRebatePlugin : Plugin
    {
        /// <summary>
        /// 淘宝返利配置项
        /// </summary>
        public static Config Config;
        /// <summary>
        /// 主界面
        /// </summary>
        private MainForm mainForm = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        public TbRebatePlugin()
        {
            // Plugin metadata comes from embedded resources and is set at construction, before
            // Start runs.
            Logo = Resources.淘宝;
            Name = Resources.PluginName;
            Note = Resources.PluginNote;
        }
        /// <summary>
        /// 启动接口
        /// </summary>
        public override void Start()
        {
            // Any failure is only logged. If it happens before the handlers are attached, the
            // plugin stays silent and Config may stay unset.
            try
            {
                Session session = ApiClient.GetSession();
                //创建插件配置表
                if (!session.TableExist<fl_plugin_tbrebate_tbtgw>())
                {
                    // The table is created only when it is missing, so repeated starts keep
                    // existing rows.
                    session.CreateTable<fl_plugin_tbrebate_tbtgw>();
                }
                // Config is read before the handlers are attached, because both handlers read the
                // static Config without checking it for null.
                Config = this.ReadConfig<Config>();
                // Stop removes these same two handlers with -=.
                SDK.ReciveIMEvent += SDK_ReciveIMEvent;
                SDK.OrderNoticeEvent += SDK_OrderNoticeEvent;
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }
        /// <summary>
        /// 编辑界面
        /// </summary>
        public override void ShowForm()
        {
            try
            {
                // Only one editor window exists at a time; a new one is built only when none
                // exists or the previous one was disposed.
                if (mainForm == null || mainForm.IsDisposed)
                {
                    mainForm = new MainForm();
                    mainForm.Show();
                }
                // Setting TopMost to true and then back to false brings the window to the front
                // without pinning it above other windows.
                mainForm.TopMost = true;
                mainForm.TopMost = false;
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }
        /// <summary>
        /// 停止接口
        /// </summary>
        public override void Stop()
        {
            try
            {
                SessionExt.Clear();
                SDK.ReciveIMEvent -= SDK_ReciveIMEvent;
                SDK.OrderNoticeEvent -= SDK_OrderNoticeEvent;

                if (mainForm != null)
                {
                    // The reference is cleared, so the next ShowForm builds a fresh form.
                    mainForm.CloseForm();
                    mainForm = null;
                }
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }
        /// <summary>
        /// 订单结算提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SDK_OrderNoticeEvent(object sender, OrderNoticeEvent e)
        {
            // Picks a recipient and a template from the notice type, fills in order, member, robot
            // and point data, and sends the text through the robot that claimed the order.
            try
            {
                // Notices without a member are ignored entirely.
                if (e.Member != null)
                {
                    Session session = ApiClient.GetSession();
                    // If Order is not an fl_order_alimama, model is null and the next line throws;
                    // the catch below logs that.
                    fl_order_alimama model = e.Order as fl_order_alimama;
                    // The robot name and type were stored on the order when it was claimed in
                    // SDK_ReciveIMEvent. Without a matching robot, nothing is sent.
                    fl_robot_info robotInfo = session.FindRobotInfo(model.db_robotname, model.db_robottype, false);
                    if (robotInfo != null)
                    {
                        string noticeWord = string.Empty;
                        string noticeCname = string.Empty;
                        // db_point holds the order's point split as JSON; it feeds the point
                        // placeholders in _CommonReplace.
                        ItemPoint itemPoint = HttpHelper.JsonToObject<ItemPoint>(model.db_point) as ItemPoint;

                        // A notice type not listed here leaves noticeWord empty, and the send
                        // check below then suppresses the message.
                        switch (e.OrderNoticeType)
                        {
                            case OrderNoticeType.当前会员:
                                // The buyer gets the status-specific template chosen by
                                // _GetOrderStateMess.
                                noticeWord = _GetOrderStateMess(model.db_status, model, e.Member, robotInfo, itemPoint);
                                noticeCname = e.Member.username;
                                break;
                            case OrderNoticeType.一级上级:
                                // The first-level upline is the member whose id equals the buyer's
                                // inviter_id. If no such member exists, nothing is sent.
                                var InviterOne = session.FindMemberinfo(e.Member.inviter_id);
                                if (InviterOne != null)
                                {
                                    // A blank template yields an empty message, which disables
                                    // this tip. [下级昵称] is replaced after the common placeholders
                                    // and takes the buyer's username.
                                    noticeWord = string.IsNullOrWhiteSpace(Config.OrderSettlement_OneLevelTip) ?
                                    string.Empty : _CommonReplace(Config.OrderSettlement_OneLevelTip, model, InviterOne, robotInfo, itemPoint).Replace("[下级昵称]", e.Member.username);
                                    noticeCname = InviterOne.username;
                                }
                                break;
                            case OrderNoticeType.二级上级:
                                // Two hops: the buyer's inviter, then that inviter's inviter. A
                                // missing link at either step sends nothing.
                                var InviterOne2 = session.FindMemberinfo(e.Member.inviter_id);//一级上级
                                if (InviterOne2 != null)
                                {
                                    var InviterTwo = session.FindMemberinfo(InviterOne2.inviter_id);//二级上级
                                    if (InviterTwo != null)
                                    {
                                        noticeWord = string.IsNullOrWhiteSpace(Config.OrderSettlement_TwoLevelTip) ?
                                        string.Empty : _CommonReplace(Config.OrderSettlement_TwoLevelTip, model, InviterTwo, robotInfo, itemPoint).Replace("[下级昵称]", e.Member.username);
                                        noticeCname = InviterTwo.username;
                                    }
                                }
                                break;
                            case OrderNoticeType.团长:
                                // Both the recipient and the member placeholders come from
                                // e.Member itself, not from an upline lookup.
                                noticeWord = string.IsNullOrWhiteSpace(Config.OrderSettlement_LeaderTip) ?
                                    string.Empty : _CommonReplace(Config.OrderSettlement_LeaderTip, model, e.Member, robotInfo, itemPoint).Replace("[下级昵称]", e.Member.username);
                                noticeCname = e.Member.username;
                                break;
                        }
                        //发送IM提示给会员
                        if (!string.IsNullOrEmpty(noticeCname) && !string.IsNullOrEmpty(noticeWord))
                            ApiClient.SendMessage(robotInfo, noticeCname, noticeWord, model.msg_groupid);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed notice sends no reply.
                this.OnLog(ex.Message);
            }
        }
        /// <summary>
        /// 接收到IM数据处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SDK_ReciveIMEvent(object sender, ReciveIMEvent e)
        {
            // Handles one chat message. An 18-digit message is processed as an order claim first.
            // The message then continues into keyword/item matching, unless a branch returns
            // early. Any uncaught error ends in a generic error reply.
            try
            {
                Session session = ApiClient.GetSession();

                //精确订单查询(自动订单认领)
                if (Regex.IsMatch(e.Message.Trim(), "^\\d{18}$"))
                {
                    // The loop runs at most twice. The first miss triggers an order sync and one
                    // retry; the second miss replies not-found. Trace: reTryCount 0, miss, sync,
                    // count becomes 1, miss again, tip and return.
                    int reTryCount = 0;
                    var outTradeNo = e.Message.Trim();
                    while (true)
                    {
                        // The order is matched on trade_parent_id; if several rows share it, the
                        // first is used.
                        fl_order_alimama model = session.Find<fl_order_alimama>("select * from fl_order_alimama where trade_parent_id = @trade_parent_id"
                        , new { trade_parent_id = outTradeNo })
                        .FirstOrDefault();
                        if (model != null)
                        {
                            // A db_userid of 0 marks an unclaimed order. Claiming stores the
                            // robot, chat type, group and member id, so later order notices route
                            // back to this chat.
                            if (model.db_userid == 0)
                            {
                                model.db_robotname = e.RobotName;
                                model.db_robottype = e.ChatType;
                                model.msg_groupid = e.Groupid;
                                model.db_userid = e.GetMemberinfo(false).id;
                                // The claim is saved before the reply is built, so it persists
                                // even if replying fails.
                                session.Update(model);

                                ItemPoint itemPoint = HttpHelper.JsonToObject<ItemPoint>(model.db_point) as ItemPoint;
                                string message = _GetOrderStateMess(model.db_status, model, e.GetMemberinfo(true), e.RobotInfo, itemPoint);
                                //自动回复消息
                                e.SendMessage(message, true);
                            }
                            else
                            {
                                // An order already held by another member is refused with the
                                // occupied tip, and the handler returns.
                                if (model.db_userid != e.GetMemberinfo(false).id)
                                {
                                    //订单已被占用
                                    e.SendMessage(Config.OccupyOrderErrorTip.Replace("[订单号]", outTradeNo), true);
                                    return;
                                }
                                else
                                {
                                    // The same member asking again just gets the current status
                                    // message again.
                                    ItemPoint itemPoint = HttpHelper.JsonToObject<ItemPoint>(model.db_point) as ItemPoint;
                                    string message = _GetOrderStateMess(model.db_status, model, e.GetMemberinfo(true), e.RobotInfo, itemPoint);
                                    //自动回复消息
                                    e.SendMessage(message, true);
                                }
                            }
                            // break only leaves the retry loop, so the same message then goes on
                            // into the keyword matching below.
                            break;
                        }
                        if (reTryCount >= 1)
                        {
                            e.SendMessage(Config.NotFoundOrderErrorTip.Replace("[订单号]", outTradeNo), true);
                            return;
                        }
                        // Pulls Taobao orders from the last 30 minutes for this order number into
                        // the store before the single retry.
                        CpsClient.UpdateOrder(CpsType.淘宝, DateTime.Now.AddMinutes(-30), DateTime.Now, outTradeNo);
                        reTryCount++;
                    }
                }//end if

                //模糊匹配关键字
                var tbInfoTemps = session.FindTbInfoTempGroups(false);
                //只只用关键字功能的机器人,改过之后要更新tbInfoTemp表对应关系
                var tbInfoTemp = tbInfoTemps.FirstOrDefault(f => f.name == e.RobotInfo.name && !f.onoff);
                // Only a robot whose group entry has onoff false gets search handling. Otherwise
                // the message ends here without any reply.
                if (tbInfoTemp != null)
                {
                    //当前会员
                    fl_member_info member = e.GetMemberinfo(false);
                    //获取推广位信息
                    fl_cps_member cpsMember = CpsClient.Members.FirstOrDefault(f => f.cpstype == CpsType.淘宝
                    && f.username == (member.buy_point < Config.Point ? tbInfoTemp.pid_deputy_cps_name : tbInfoTemp.pid_chief_cps_name));
                    // Members whose buy_point is below Config.Point use the deputy promotion slot;
                    // others use the chief slot. Example: with Point 100, buy_point 40 picks the
                    // deputy slot. A missing slot is logged and the handler returns with no reply.
                    if (cpsMember == null)
                    {
                        this.OnLog("阿里妈妈推广位异常,请检测后重试!");
                        return;
                    }
                    // When isItemId is true, keywords holds a product title to search through
                    // taobao.tbk.item.get. When it is false and keywords is set, the
                    // precise-search link is sent instead.
                    string keywords = string.Empty;
                    bool isItemId = false;
                    //逐条解析用户发送的消息
                    var api = CpsClient.CreateAlimamaRequest(cpsMember);
                    //单条匹配[精确搜索]
                    if (Config.SearchCustomSwitch == SwitchType.开启)
                    {
                        // SearchPrefix is a configured pattern; its named group 关键词 supplies the
                        // search text. If that group is absent, keywords stays empty.
                        Match match = Regex.Match(e.Message.Trim(), Config.SearchPrefix);
                        if (match.Success)
                        {
                            // The captured text is trimmed; an empty result falls through to the
                            // later checks.
                            keywords = match.Groups["关键词"].Value.Trim();
                            if (Config.SearchTitleSwitch == SwitchType.开启)
                            {
                                // A text 40 to 60 units long that contains no http/https/ftp link
                                // counts as a product title. A title goes to the item search
                                // instead of the precise-search link.
                                int keywordsLen = Tools.GetStringLength(keywords);
                                if (keywordsLen >= 40 && keywordsLen <= 60
                                    && !Regex.IsMatch(keywords, "(?<链接>((ht|f)tps?):\\/\\/[\\w\\-]+(\\.[\\w\\-]+)+([\\w\\-\\.,@?^=%&:\\/~\\+#]*[\\w\\-\\@?^=%&\\/~\\+#])?)"))
                                    isItemId = true;
                            }
                            // Precise search sends a composed search link on the member's slot
                            // (same threshold as above), shortened, and the handler returns.
                            if (!isItemId && !string.IsNullOrEmpty(keywords))
                            {
                                string pid = member.buy_point < Config.Point ? tbInfoTemp.pid_deputy : tbInfoTemp.pid_chief;
                                string CouponUrl_Conv = api.ComposeTbCms(pid, keywords);
                                e.SendMessage(Config.PreciseSearchSuccessTip
                                     .Replace("[关键词]", keywords)
                                     .Replace("[购买地址]", ApiClient.ShortURL(CouponUrl_Conv)), true);
                                return;
                            }
                        }
                    }
                    // Without a prefix match, the whole trimmed message is tested against the same
                    // 40 to 60 title window.
                    if (string.IsNullOrEmpty(keywords) && Config.SearchTitleSwitch == SwitchType.开启)
                    {
                        int keywordsLen = Tools.GetStringLength(e.Message.Trim());
                        if (keywordsLen >= 40 && keywordsLen <= 60
                            && !Regex.IsMatch(e.Message.Trim(), "(?<链接>((ht|f)tps?):\\/\\/[\\w\\-]+(\\.[\\w\\-]+)+([\\w\\-\\.,@?^=%&:\\/~\\+#]*[\\w\\-\\@?^=%&\\/~\\+#])?)"))
                        {
                            //排除标题为http连接情况
                            keywords = e.Message.Trim();
                            isItemId = true;
                        }
                    }
                    //若分享的是二维码,则解码获取链接信息
                    string urlFromQRCode = string.Empty;
                    // Only the first [图片=...] tag is decoded. A decoded URL replaces the raw
                    // message when the item id is extracted.
                    if (Config.QRCodeSearchSwitch == SwitchType.开启)
                    {
                        Match match = Regex.Match(e.Message, "\\[图片=(?<二维码图片>.+?)\\]");
                        if (match.Success)
                        {
                            urlFromQRCode = Util.DecodeQRCode(match.Groups["二维码图片"].Value);
                        }
                    }
                    //获取商品itemId
                    var tbApi = new TbApi();
                    // The item id comes from the decoded QR link when there is one, otherwise from
                    // the message text.
                    string itemIdFromItemUrl = tbApi.GetUrlItemId(string.IsNullOrEmpty(urlFromQRCode) ? e.Message : urlFromQRCode, api);

                    #region 匹配关键词或商品id
                    Dictionary<string, object> tbRe = null;
                    // Nothing is searched or replied when neither a title nor an item id was
                    // found.
                    if (!string.IsNullOrEmpty(keywords) || !string.IsNullOrEmpty(itemIdFromItemUrl))
                    {
                        //提示正在搜索
                        e.SendMessage(Config.SearchingTip, true);
                        try
                        {
                            //关键词搜索
                            if (!string.IsNullOrEmpty(keywords) && isItemId)
                            {
                                // Title search takes precedence. A non-empty keywords can only
                                // reach here with isItemId true, because the precise-search branch
                                // returned otherwise.
                                tbRe = api.SendTaobao("taobao.tbk.item.get", new
                                {
                                    fields = "num_iid,title,pict_url,small_images,reserve_price,zk_final_price,user_type,provcity,item_url,seller_id,volume,nick"
                                    ,
                                    q = keywords
                                });
                            }
                            else if (!string.IsNullOrEmpty(itemIdFromItemUrl))
                            {
                                //itemId进行搜索
                                tbRe = api.SendTaobao("taobao.tbk.item.info.get", new
                                {
                                    num_iids = itemIdFromItemUrl
                                });
                            }
                            // Only the first entry of n_tbk_item is used. An empty response falls
                            // to the no-commission tip.
                            if (tbRe != null && tbRe.Any())
                            {
                                //解析返回商品信息
                                object item = (tbRe["n_tbk_item"] as System.Collections.ArrayList)[0];
                                var dic_item = item as Dictionary<string, object>;
                                string item_url = dic_item["item_url"].ToString();
                                string nick = dic_item["nick"].ToString();
                                string pict_url = dic_item["pict_url"].ToString();
                                string itemId = dic_item["num_iid"].ToString();
                                string title = dic_item["title"].ToString();
                                double zk_final_price = double.Parse(dic_item["zk_final_price"].ToString());
                                string volume = dic_item["volume"].ToString();
                                //获取佣金和优惠券相关信息
                                string[] arr = (member.buy_point < Config.Point ? tbInfoTemp.pid_deputy : tbInfoTemp.pid_chief).Split(new char[] { '_' });
                                var tbk_privilege_response = api.SendTaobao("taobao.tbk.privilege.get", new
                                {
                                    item_id = itemId
                                    ,
                                    adzone_id = arr[2]
                                    ,
                                    site_id = arr[3]
                                });
                                var privilege_data = tbk_privilege_response["data"] as Dictionary<string, object>;
                                // max_commission_rate is a percentage and is divided by 100 below.
                                double max_commission_rate = double.Parse(privilege_data["max_commission_rate"].ToString());
                                string coupon_click_url = string.Empty;
                                double discount = 0;
                                // coupon_info of the form "满X元减Y元" supplies Y as the discount.
                                // Example: "满100元减20元" gives a discount of 20. Both branches take
                                // coupon_click_url as the buy link.
                                if (privilege_data.ContainsKey("coupon_info"))
                                {
                                    //计算优惠额度
                                    Match match = Regex.Match(privilege_data["coupon_info"].ToString(), "满\\d+元减(\\d+)元");
                                    if (match.Success)
                                        discount = double.Parse(match.Groups[1].Value);
                                    //优惠券链接
                                    coupon_click_url = privilege_data["coupon_click_url"].ToString();
                                }
                                else
                                {
                                    discount = 0;
                                    coupon_click_url = privilege_data["coupon_click_url"].ToString();
                                }
                                //转链成功,发送提示
                                AlimamaApi.Coupon coupon = api.CheckCoupon(coupon_click_url);
                                // Without coupon details, the no-commission tip is sent, but the
                                // query is still recorded in the history below.
                                if (coupon == null)
                                {
                                    e.SendMessage(Config.SearchNoCommissionTip.Replace("[关键词]", keywords), true);
                                }
                                else
                                {
                                    // A non-zero retStatus means the coupon no longer applies. The
                                    // plain click URL is used, and zeroing the discount switches
                                    // to the no-coupon template.
                                    if (coupon.retStatus != 0)//优惠券已失效
                                    {
                                        coupon_click_url = coupon.clickUrl;
                                        discount = 0;
                                    }
                                    #region 返利计算
                                    // Rebates are rounded to two decimals before conversion to
                                    // member points. Example: price 100, discount 20, rate 30
                                    // gives 24.00 with the coupon and 30.00 without it.
                                    double withCouponRebate = Math.Round((zk_final_price - discount) * (max_commission_rate / 100), 2);
                                    ItemPoint itemPointWithCoupon = session.FindItemPoint(member, withCouponRebate, CpsType.淘宝);
                                    double withoutCouponRebate = Math.Round(zk_final_price * (max_commission_rate / 100), 2);
                                    ItemPoint itemPointWithoutCoupon = session.FindItemPoint(member, withoutCouponRebate, CpsType.淘宝);
                                    #endregion
                                    //获取口令
                                    string tkl = tbApi.GetTklUrl(api, tbApi.GetShortUrl(api, coupon_click_url), title, pict_url);
                                    //有优惠卷
                                    if (discount != 0)
                                    {
                                        // Link forms are built only when the template contains
                                        // their placeholder. [购买淘口令] calls GetTklUrl again instead
                                        // of reusing tkl. [共节省] adds the coupon discount to the
                                        // member's rebate points.
                                        e.SendMessage(Config.SearchSuccessWithCouponTip
                                                         .Replace("[商品标题]", title)
                                                         .Replace("[商品原价]", zk_final_price.ToString())
                                                         .Replace("[商品主图]", "[图片=" + pict_url + "]")
                                                         .Replace("[月销量]", volume)
                                                         .Replace("[店铺名称]", nick)
                                                         .Replace("[券后返利]", itemPointWithCoupon.UserPoint.ToString())
                                                         .Replace("[弃券返利]", itemPointWithoutCoupon.UserPoint.ToString())
                                                         .Replace("[券后价]", (zk_final_price - discount).ToString())
                                                         .Replace("[优惠券金额]", discount.ToString())
                                                         .Replace("[购买地址]", coupon_click_url)
                                                         .Replace("[购买中间页地址]", Config.SearchSuccessWithCouponTip.Contains("[购买中间页地址]") ? ApiClient.ShortURL(api.ComposeTbClick(itemId, pict_url, tkl, coupon_click_url)) : string.Empty)
                                                         .Replace("[购买短地址]", Config.SearchSuccessWithCouponTip.Contains("[购买短地址]") ? tbApi.GetShortUrl(api, coupon_click_url) : string.Empty)
                                                         .Replace("[购买淘口令]", Config.SearchSuccessWithCouponTip.Contains("[购买淘口令]") ? tbApi.GetTklUrl(api, tbApi.GetShortUrl(api, coupon_click_url), title, pict_url) : string.Empty)
                                                         .Replace("[共节省]", (discount + itemPointWithCoupon.UserPoint).ToString()), true);
                                    }
                                    else
                                    {
                                        //无优惠卷
                                        e.SendMessage(Config.SearchSuccessWithoutCouponTip
                                                          .Replace("[商品标题]", title)
                                                          .Replace("[商品原价]", zk_final_price.ToString())
                                                          .Replace("[商品主图]", "[图片=" + pict_url + "]")
                                                          .Replace("[月销量]", volume)
                                                          .Replace("[店铺名称]", nick)
                                                          .Replace("[返利积分]", itemPointWithoutCoupon.UserPoint.ToString())
                                                          .Replace("[购买地址]", coupon_click_url)
                                                          .Replace("[购买中间页地址]", Config.SearchSuccessWithoutCouponTip.Contains("[购买中间页地址]") ? ApiClient.ShortURL(api.ComposeTbClick(itemId, pict_url, tkl, coupon_click_url)) : string.Empty)
                                                          .Replace("[购买短地址]", Config.SearchSuccessWithoutCouponTip.Contains("[购买短地址]") ? tbApi.GetShortUrl(api, coupon_click_url) : string.Empty)
                                                          .Replace("[购买淘口令]", Config.SearchSuccessWithoutCouponTip.Contains("[购买淘口令]") ? tkl : string.Empty)
                                                          .Replace("[共节省]", itemPointWithoutCoupon.UserPoint.ToString()), true);
                                    }
                                }
                                //插入查询记录
                                session.Insert(new fl_query_hist
                                {
                                    crt_time = DateTime.Now,
                                    type = CpsType.淘宝,
                                    itemid = itemId,
                                    groupid = e.Groupid,
                                    robot_name = e.RobotName,
                                    robot_type = e.ChatType,
                                    userid = e.GetMemberinfo(false).id,
                                    title = title
                                });
                            }
                            else
                            {
                                // An empty API result replies with the no-commission tip, quoting
                                // the keywords, which are empty for an item-id search.
                                e.SendMessage(Config.SearchNoCommissionTip.Replace("[关键词]", keywords), true);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A Taobao API error whose text contains the 无结果 sub_msg counts as "no
                            // results". Any other error is rethrown to the outer catch.
                            if (Regex.IsMatch(ex.Message, "sub_msg\":\"无结果"))
                                e.SendMessage(Config.SearchNoCommissionTip.Replace("[关键词]", keywords), true);
                            else
                                throw;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The outer catch logs the error and then replies with the host's generic error
                // message.
                this.OnLog(ex.Message);
                e.SendMessage(ApiClient.Setting.SystemConfig.msg_error, true);
            }
        }
        /// <summary>
        /// 以替换通用变量
        /// </summary>
        /// <param name="str"></param>
        /// <param name="objs"></param>
        /// <returns></returns>
        private string _CommonReplace(string str, params object[] objs)
        {
            // Each argument is matched on its exact runtime type; arguments of other types are
            // skipped. A null argument throws at GetType. Later replacements act on text produced
            // by earlier ones.
            foreach (var item in objs)
            {
                // Exact type equality is used, so subclasses of these types match no branch.
                Type t = item.GetType();
                if (t == typeof(fl_order_alimama))
                {
                    fl_order_alimama model = item as fl_order_alimama;
                    str = str.Replace("[订单号]", model.trade_parent_id)
                        .Replace("[商品标题]", model.item_title)
                        .Replace("[子订单号]", model.trade_id)
                        .Replace("[付款金额]", model.alipay_total_price.ToString());
                }
                else if (t == typeof(fl_member_info))
                {
                    fl_member_info member = item as fl_member_info;
                    // The upline is looked up only when the placeholder is present, which saves a
                    // query. A missing upline passes null, and String.Replace then removes the
                    // placeholder.
                    if (str.Contains("[上级昵称]"))
                    {
                        Session session = ApiClient.GetSession();
                        str = str.Replace("[上级昵称]", session.FindMemberinfo(member.inviter_id)?.usernick);
                    }
                    str = str.Replace("[消费者昵称]", member.usernick)
                        .Replace("[剩余积分]", member.cur_point.ToString());
                }
                else if (t == typeof(ItemPoint))
                {
                    ItemPoint itemPoint = item as ItemPoint;
                    // The numeric point fields are inserted with default ToString formatting.
                    str = str.Replace("[返利积分]", itemPoint.UserPoint.ToString())
                     .Replace("[总积分]", itemPoint.SumPoint.ToString())
                     .Replace("[总佣金]", itemPoint.Commission.ToString())
                     .Replace("[二级提成积分]", itemPoint.AwardTwo.ToString())
                     .Replace("[一级提成积分]", itemPoint.AwardOne.ToString())
                     .Replace("[群负责人提成积分]", itemPoint.AwardCreate.ToString());
                }
            }
            // Placeholders for types that were not passed stay in the text unchanged.
            return str;
        }
        /// <summary>
        /// 获取订单状态相应的提示内容
        /// </summary>
        /// <param name="status"></param>
        /// <param name="objs"></param>
        /// <returns></returns>
        private string _GetOrderStateMess(SystemOrderStatus status, params object[] objs)
        {
            // A status other than the four handled ones yields an empty string. In the
            // order-notice path, that suppresses the send.
            string message = string.Empty;
            switch (status)
            {
                case SystemOrderStatus.订单付款:
                    // The arguments are forwarded as the same array, so _CommonReplace sees each
                    // object separately.
                    message = _CommonReplace(Config.OrderPaymentTip, objs);
                    break;
                case SystemOrderStatus.订单失效:
                    message = _CommonReplace(Config.OrderFailureTip, objs);
                    break;
                case SystemOrderStatus.订单退款:
                    message = _CommonReplace(Config.OrderRefundTip, objs);
                    break;
                case SystemOrderStatus.订单结算:
                    message = _CommonReplace(Config.OrderSettlementTip, objs);
                    break;
            }
            return message;
        }
    }
}
