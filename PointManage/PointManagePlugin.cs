/*
 * Handles chat commands for a points plugin: daily check-in rewards, binding a payout account,
 * reporting point balances with pending order totals, and exchanging points for cash. Start
 * creates the plugin's two tables, loads the shared Config and subscribes SDK_ReciveIMEvent to
 * incoming messages. Stop unsubscribes and closes the window. Each incoming message is tested
 * against every configured command pattern in turn, using one database session per message, and a
 * section that returns early skips the sections after it. Exchange first tries an automatic WeChat
 * transfer within configured limits and otherwise queues a request for manual review.
 */
using Api.Framework.Enums;
using Api.Framework.Model;
using Api.Framework.SDK;
using Api.Framework.Sys;
using Chat.Framework.WXSdk.IPAD;
using CsharpHttpHelper;
using Easy4net.Context;
using Easy4net.DBUtility;
using PointManage.Entitys;
using PointManage.Properties;
using System;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using Chat.Framework.WXSdk.Implement;
using System.Data;

namespace PointManage
{
    /// <summary>
    /// The host calls Start, ShowForm and Stop, and message handling runs only between Start and
    /// Stop.
    /// </summary>
    public class PointManagePlugin : Plugin
    {
        /// <summary>
        /// Static, so every instance and the message handler read the same settings; it stays null
        /// until Start has read it, and the handler dereferences it on every message.
        /// </summary>
        public static Config Config;
        /// <summary>
        /// 接口通信密钥
        /// </summary>
        internal const string _key = "YOUR_RSA_PUBLIC_KEY";
        /// <summary>
        /// 主窗体
        /// </summary>
        private MainForm mainForm = null;

        /// <summary>
        /// 插件实例
        /// </summary>
        public PointManagePlugin()
        {
            // The display logo, name and note come from the project resources.
            Logo = Resources.积分管理;
            Name = Resources.PluginName;
            Note = Resources.PluginNote;
        }

        /// <summary>
        /// 启动插件
        /// </summary>
        public override void Start()
        {
            try
            {
                // This session serves only table setup here; the handler fetches its own for each
                // message.
                Session session = Api.Framework.ApiClient.GetSession();

                #region 插件表初始化

                // Tables are created only when absent, so a restart keeps existing check-in and
                // exchange rows.
                if (!session.TableExist<fl_plugin_pointmanage_checkin_info>())
                {
                    session.CreateTable<fl_plugin_pointmanage_checkin_info>();
                    // The handler looks up check-in rows by uid on every check-in command, and
                    // this index serves that lookup.
                    session.AddIndex<fl_plugin_pointmanage_checkin_info>("uid");
                }
                
                if (!session.TableExist<fl_plugin_pointmanage_exchange_list>()) //兑换列表
                    session.CreateTable<fl_plugin_pointmanage_exchange_list>();
                #endregion

                #region 配置文件处理

                // Must run before the subscription below, because the handler reads Config on each
                // message.
                Config = this.ReadConfig<Config>();

                #endregion

                // If anything above throws, the catch logs it and this subscription never happens,
                // so no commands are answered.
                SDK.ReciveIMEvent += SDK_ReciveIMEvent;
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }
        /// <summary>
        /// 打开🔛插件窗口
        /// </summary>
        public override void ShowForm()
        {
            try
            {
                // Reuses one window: a new form is made only when none exists or the previous one
                // was closed and disposed.
                if (mainForm == null || mainForm.IsDisposed)
                {
                    mainForm = new MainForm();
                    mainForm.Show();
                }
                // Also runs for an existing window, so a repeat call brings it to the front.
                mainForm.Activate();
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }
        /// <summary>
        /// 停止插件
        /// </summary>
        public override void Stop()
        {
            try
            {
                // Unsubscribing first stops new messages from reaching the handler while the
                // window is torn down.
                SDK.ReciveIMEvent -= SDK_ReciveIMEvent;
                if (mainForm != null)
                {
                    mainForm.CloseForm();
                    // Cleared so a later ShowForm builds a fresh window.
                    mainForm = null;
                }
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }

        /// <summary>
        /// 收到消息后触发
        /// </summary>
        private void SDK_ReciveIMEvent(object sender, ReciveIMEvent e)
        {
            try
            {
                Session session = Api.Framework.ApiClient.GetSession();
                #region 签到
                // Check-in runs only when its switch is on; the other commands below have no
                // switch and are always checked.
                if(Config.Checkin_Switch == SwitchType.开)
                {
                    // Checkin_CMD is a regular expression tested against the trimmed text, so a
                    // pattern without anchors also matches inside longer messages.
                    if (Regex.IsMatch(e.Message.Trim(), Config.Checkin_CMD))
                    {
                        string Str = string.Empty;
                        // FirstOrDefault takes the first row for this uid, or null when the member
                        // has never checked in.
                        var user = session.Find<fl_plugin_pointmanage_checkin_info>("select * from fl_plugin_pointmanage_checkin_info where uid = @uid", new { uid = e.GetMemberinfo().id }).FirstOrDefault();
                        if (user==null)
                        {
                            // A first check-in starts both the streak (days) and the lifetime
                            // count (sumday) at one.
                            user = new fl_plugin_pointmanage_checkin_info()
                            {
                                uid = e.GetMemberinfo().id,
                                days = 1,
                                time = DateTime.Now,
                                chatType = e.ChatType,
                                sumday = 1
                            };
                            double point = SigninReward();
                            session.ChangePoint(PointType.签到增加, point, e.GetMemberinfo(true), "签到积分奖励", "");
                            // Placeholder tokens are replaced in sequence; the quote service is
                            // called only when the template contains its token, so no network
                            // request is made otherwise.
                            Str = _CommonReplace(Config.CheckinSuccessTip, e.GetMemberinfo()).Replace("[签到奖励]", point.ToString()).Replace("[连续签到次数]","1").Replace("[总共签到次数]","1").Replace("[每日语录]", Config.CheckinSuccessTip.Contains("[每日语录]") ? FindYuLu():string.Empty);
                        }
                        else
                        {
                            DateTime now = DateTime.Now;
                            DateTime time = user.time;
                            // A second check-in on the same day gets the repeat tip and returns
                            // before anything is saved, which also skips every later command
                            // section for this message.
                            if (now.ToString("D") == time.ToString("D"))//如果签到打卡日期相同，则不再执行后续操作
                            {
                                e.SendMessage(Config.CheckinRepeatTip, true);
                                return;
                            }
                            else if ((now.Date - time.Date).Days == 1)  //如果打卡日期不同，但满足连续打卡，则将连续打卡天数累加
                            {
                                // Example: last check-in yesterday at 23:59, now 00:01: the Date
                                // parts differ by exactly one day, so a streak of 3 becomes 4 and
                                // sumday also rises by one.
                                user.time = DateTime.Now;
                                user.days += 1;
                                user.sumday += 1;
                                double point = SigninReward();
                                session.ChangePoint(PointType.签到增加, point, e.GetMemberinfo(true), "签到积分奖励", "");
                                Str = _CommonReplace(Config.CheckinSuccessTip, e.GetMemberinfo()).Replace("[签到奖励]", point.ToString()).Replace("[连续签到次数]", user.days.ToString()).Replace("[总共签到次数]", user.sumday.ToString()).Replace("[每日语录]", Config.CheckinSuccessTip.Contains("[每日语录]") ? FindYuLu() : string.Empty);
                            }
                            else  //如果打卡日期不同，不满足连续打卡时不再累加
                            {
                                // Any gap of two or more days resets the streak to one but still
                                // adds to the lifetime total.
                                user.time = DateTime.Now;
                                user.days = 1;
                                user.sumday += 1;
                                double point = SigninReward();
                                session.ChangePoint(PointType.签到增加, point, e.GetMemberinfo(true), "签到积分奖励", "");
                                Str = _CommonReplace(Config.CheckinSuccessTip, e.GetMemberinfo()).Replace("[签到奖励]", point.ToString()).Replace("[连续签到次数]", "1").Replace("[总共签到次数]", user.sumday.ToString()).Replace("[每日语录]", Config.CheckinSuccessTip.Contains("[每日语录]") ? FindYuLu() : string.Empty);
                            }
                        }
                        // Inserts the new row or updates the existing one; the points were already
                        // credited by ChangePoint above, before this save.
                        session.SaveOrUpdate(user);
                        e.SendMessage(Str, true);
                    }
                }
                #endregion

                #region 绑定支付宝
                // Alipay_Bind_CMD must define the named groups 账号 and 名称; a group name missing
                // from the pattern yields an empty string here rather than an error.
                var alipay = Regex.Match(e.Message.Trim(), Config.Alipay_Bind_CMD);
                if (alipay.Success)
                {
                    // Both fields are set on the member record and written back with Update before
                    // the confirmation is sent.
                    e.GetMemberinfo().alipay_num = alipay.Groups["账号"].ToString().Trim();
                    e.GetMemberinfo().alipay_name = alipay.Groups["名称"].ToString().Trim();
                    session.Update(e.GetMemberinfo());
                    e.SendMessage(_CommonReplace(Config.AlipayBindSuccessTip, e.GetMemberinfo()).Replace("[支付宝账号]", e.GetMemberinfo().alipay_num).Replace("[支付宝姓名]", e.GetMemberinfo().alipay_name), true);
                }
                #endregion

                #region 查询积分
                if (Regex.IsMatch(e.Message.Trim(), Config.CheckUserPoint_CMD))
                {
                    // The balance report is sent only when a member record is found for the
                    // sender; otherwise the command gets no reply.
                    var logUser = session.FindMemberinfo(e);
                    if(logUser!=null)
                    {
                        #region 待结算数量
                        // Every figure starts at zero, so a placeholder whose query is skipped is
                        // still replaced with 0 or 0.00.
                        double sum = 0;
                        double pdd_sum = 0;
                        double tb_sum = 0;
                        double jd_sum = 0;
                        int num = 0;
                        int pdd_num=0;
                        int tb_num=0;
                        int jd_num=0;
                        //拼多多待结算
                        if (Config.CheckPointSuccessTip.Contains("[拼多多待结算数量]") || Config.CheckPointSuccessTip.Contains("[拼多多待结算金额]"))
                        {
                            // Each platform query runs only when the reply template names one of
                            // that platform's placeholders; it sums and counts the sender's orders
                            // in status 1005 or 1001.
                            DataRow pddrows = session.FindRow("select round(sum(db_userpoint),2) as sum ,count(*) as count from fl_order_pinduoduo where db_userid = @id and (db_status = 1005 or db_status = 1001)", new { id = e.GetMemberinfo().id });
                            // With no matching orders SUM yields null, which reads as an empty
                            // string and becomes 0; count(*) is then 0.
                            pdd_sum = string.IsNullOrEmpty(pddrows["sum"].ToString()) ? 0: double.Parse(pddrows["sum"].ToString());
                            pdd_num = int.Parse(pddrows["count"].ToString());
                        }
                        if (Config.CheckPointSuccessTip.Contains("[淘宝待结算数量]") || Config.CheckPointSuccessTip.Contains("[淘宝待结算金额]"))
                        {
                            DataRow tbrows = session.FindRow("select round(sum(db_userpoint),2) as sum,count(*) as count from fl_order_alimama where db_userid = @id and (db_status = 1005 or db_status = 1001)", new { id = e.GetMemberinfo().id });
                            tb_sum = string.IsNullOrEmpty(tbrows["sum"].ToString()) ? 0 : double.Parse(tbrows["sum"].ToString());
                            tb_num = int.Parse(tbrows["count"].ToString());
                        }
                        // JD figures are always zero; this block only sets them to zero again.
                        if (Config.CheckPointSuccessTip.Contains("[京东待结算数量]") || Config.CheckPointSuccessTip.Contains("[京东待结算金额]"))
                        {
                            jd_sum = 0;
                            jd_num = 0;
                        }
                        // The total adds only the figures fetched above, so a platform contributes
                        // only when the template also names one of its own placeholders; a
                        // template with only total tokens shows 0.
                        if (Config.CheckPointSuccessTip.Contains("[待结算总数数量]") || Config.CheckPointSuccessTip.Contains("[待结算总数金额]"))
                        {
                            sum = pdd_sum + tb_sum + jd_sum;
                            num = pdd_num + tb_num + jd_num;
                        }
                        
                        #endregion
                        // Amounts use the 0.00 format, e.g. 3.5 becomes 3.50, while counts print
                        // as plain integers.
                        e.SendMessage(_CommonReplace(Config.CheckPointSuccessTip, e.GetMemberinfo()).Replace("[拼多多待结算数量]", pdd_num.ToString()).Replace("[拼多多待结算金额]",pdd_sum.ToString("0.00")).Replace("[淘宝待结算数量]", tb_num.ToString()).Replace("[淘宝待结算金额]", tb_sum.ToString("0.00")).Replace("[京东待结算数量]", jd_num.ToString()).Replace("[京东待结算金额]", jd_sum.ToString("0.00")).Replace("[待结算总数数量]", num.ToString()).Replace("[待结算总数金额]", sum.ToString("0.00")), true);
                    }
                }

                #endregion

                #region 兑换
                if (Regex.IsMatch(e.Message.Trim(), Config.Exchange_CMD))
                {
                    var user = e.GetMemberinfo(true);
                    // Below the minimum balance the error tip is sent. Otherwise the automatic
                    // WeChat transfer is tried only when a pay type is selected, the whole balance
                    // is at most Exchange_Transmatic_Maxpoint, and today's automatic total plus
                    // this balance stays within Exchange_Transmatic_SumPoint; e.g. cap 100, 70
                    // already paid today and balance 40 gives 110, so the request goes to manual
                    // handling.
                    if (user.cur_point >= Config.Exchange_Min_Point)
                    {
                        //如果微信自动转账开启
                        if (Config.Exchange_PayType != PayType.关闭 && Config.Exchange_Transmatic_Maxpoint >= user.cur_point)
                        {
                            //判断今日已转金额是否达到最大限制
                            double sum_point = double.Parse(session.FindTable("select COALESCE(sum(point),0) as sumpoint from fl_plugin_pointmanage_exchange_list where @end > time and time >= @begin and IsTransmatic = 1", new { end = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), begin = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss") }).Rows[0]["sumpoint"].ToString());
                            // The day's automatic total, with this transfer added, is compared to the cap.
                            // Days run from today 00:00 inclusive to tomorrow 00:00 exclusive.
                            if(Config.Exchange_Transmatic_SumPoint >= sum_point + user.cur_point)
                            {
                                //查询是否设置支付密码了
                                var pass = session.FindWeixinpassword(e.RobotInfo.id);
                                // The transfer needs a stored, non-empty payment password for this
                                // robot account.
                                if (pass != null&&!string.IsNullOrEmpty(pass.password))
                                {
                                    // Only the iPad client type can send a payment; for any other
                                    // sender the failure is logged and the manual path below runs.
                                    var ipad = sender as WXClientImpl_IPAD;
                                    if (ipad == null)
                                        this.OnLog(string.Format("微信支付积分兑换失败:ipad = {0}。已转至人工兑换", ipad));
                                    else
                                    {
                                        //发起微信转账
                                        string err = ipad.SendPay(e.Username, $"兑换积分成功,{user.cur_point}", (int)Math.Round(user.cur_point * 100), pass.password, 1, Config.Exchange_PayType, pass.GetBank());
                                        // SendPay signals success with a null or empty error
                                        // string; the amount is passed in cents, e.g. a balance of
                                        // 12.34 is sent as 1234.
                                        if (string.IsNullOrEmpty(err))
                                        {
                                            //转账成功 (ChangePoint lowers user.cur_point, so the paid amount is kept first)
                                            double paid = user.cur_point;
                                            session.ChangePoint(PointType.钱包转账, paid, user, "提现扣除", "");
                                            //保存兑换信息
                                            session.SaveOrUpdate(new fl_plugin_pointmanage_exchange_list()
                                            {
                                                point = paid,
                                                state = StateType.已审核,
                                                time = DateTime.Now,
                                                uid = user.id,
                                                remark = "微信自动转账",
                                                robot_name = e.RobotInfo.name,
                                                IsTransmatic = true
                                            });
                                            e.SendMessage(Config.ExchangeTransmaticTip.Replace("[兑换金额]",paid.ToString()), true);
                                            return;
                                        }
                                        //自动转账失败，转至人工审核
                                        this.OnLog("微信支付积分兑换失败:" + err + "。已转至人工兑换");
                                    }
                                }
                                //未设置支付密码
                                else this.OnLog("微信支付积分兑换失败:未设置支付密码。已转至人工兑换");

                            }
                            //超过每日机器人转账最大限额
                            else { this.OnLog($"今日微信自动转账金额已达上限({Config.Exchange_Transmatic_SumPoint}元),已转至人工兑换"); }
                        }
                        // Every automatic-transfer failure falls through to here; a manual request
                        // needs both an Alipay name and account bound, otherwise the unbound tip
                        // is sent.
                        if (string.IsNullOrWhiteSpace(user.alipay_name) || string.IsNullOrWhiteSpace(user.alipay_num))
                            e.SendMessage(Config.ExchangeUnBindAlipayTip, true);
                        else
                        {
                            // Counts all of the member's exchange rows created today, whatever
                            // their state and including automatic transfers, from today 00:00
                            // inclusive to tomorrow 00:00 exclusive.
                            long num = long.Parse(session.FindTable("select count(id) as num from fl_plugin_pointmanage_exchange_list where uid = @uid and time < @end and time >= @begin", new { uid = user.id, end = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), begin = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss") }).Rows[0]["num"].ToString());
                            // With Exchange_Num at zero this comparison is always true, so every
                            // manual request is refused with the limit tip.
                            if (num >= Config.Exchange_Num)
                            {
                                e.SendMessage(Config.ExchangeInsufficientNumTip.Replace("[兑换次数]",Config.Exchange_Num.ToString()), true);
                            }
                            else
                            {
                                //获取属于今天的除转账金额外的未审核金额数据列表
                                var exchangelist = session.Find<fl_plugin_pointmanage_exchange_list>("select * from fl_plugin_pointmanage_exchange_list where uid = @uid and @end > time and time >= @begin and state = 1", new { uid = user.id, end = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), begin = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss") });
                                // Only one pending request is allowed at a time; the tip quotes
                                // the amount of the first pending row found and stops.
                                if (exchangelist.Count!=0)
                                {
                                    e.SendMessage(Config.ExchangeUntreatedTip.Replace("[提现金额]",exchangelist[0].point.ToString()), true);
                                    return;
                                }
                                if (Config.Exchange_Num != 0 && num < Config.Exchange_Num)
                                {
                                    var sum = 0d;
                                    // The payout is the balance capped at Exchange_Max_Point; e.g.
                                    // a balance of 80 with a maximum of 50 queues 50 and leaves
                                    // 30.
                                    if (Config.Exchange_Max_Point >= user.cur_point)
                                    {
                                        sum = user.cur_point;
                                    }
                                    else sum = Config.Exchange_Max_Point;
                                    var info = new fl_plugin_pointmanage_exchange_list
                                    {
                                        point = sum,
                                        state = StateType.未审核,
                                        time = DateTime.Now,
                                        uid = user.id,
                                        robot_name = e.RobotInfo.name
                                    };
                                    // The request row is saved before the points are deducted; if
                                    // the deduction throws, the row remains and the catch below
                                    // sends the error message.
                                    session.SaveOrUpdate(info);
                                    session.ChangePoint(PointType.钱包转账, sum, user, "提现扣除", "");
                                    e.SendMessage(_CommonReplace(Config.ExchangeSuccessTip, user).Replace("[提现金额]",sum.ToString()), true);
                                }
                            }
                        }
                    }
                    else e.SendMessage(_CommonReplace(Config.ExchangeErrorTip, user).Replace("[最低提现额度]", Config.Exchange_Min_Point.ToString()), true);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in any command section ends processing of this message; it is
                // logged and answered with the system's generic error text.
                this.OnLog(ex.Message);
                e.SendMessage(Api.Framework.ApiClient.Setting.SystemConfig.msg_error, true);
            }
        }

        /// <summary>
        /// 签到奖励算法
        /// </summary>
        /// <returns></returns>
        private double SigninReward()
        {
            // Seeds from a fresh GUID's hash, so instances created in quick succession do not
            // share a clock-based seed.
            Random ran = new Random(Guid.NewGuid().GetHashCode());
            // Works in hundredths: min 0.5 and max 1.5 call Next(50, 150), which returns 50 to
            // 149, giving 0.50 to 1.49 because the upper bound is exclusive; equal bounds return
            // the minimum, and a minimum above the maximum throws, which the handler's catch
            // reports.
            return Math.Round(ran.Next((int)(Config.Checkin_Reward_Min * 100),(int)(Config.Checkin_Reward_Max * 100)) / 100d, 2);
        }
        /// <summary>
        /// 公共字符替换
        /// </summary>
        /// <returns></returns>
        private string _CommonReplace(string str, params object[] objs)
        {
            // Only fl_member_info arguments are applied, replacing the remaining and cumulative
            // point tokens; arguments of other types are ignored, and a null argument would throw
            // at GetType.
            foreach (var item in objs)
            {
                Type t = item.GetType();
                if (t == typeof(fl_member_info))
                {
                    var info = item as fl_member_info;
                   str = str.Replace("[剩余积分]", info.cur_point.ToString()).Replace("[累计积分]", info.sum_point.ToString());
                }
            }
            return str;
        }
        /// <summary>
        /// 获取一言
        /// </summary>
        /// <returns></returns>
        private string FindYuLu()
        {
            // Describes the quote request: app id 0, _key as the encryption key, and the find_yulu
            // method.
            AuthEndpoint ae = new AuthEndpoint()
            {
                Appid = 0,//appid
                Enckey = _key,
                Host = "https://api.example/api/webtool.asmx/send_data",
                Method = "find_yulu"
            };
            HttpHelper http = new HttpHelper();
            WebResult wr = http.SendData(ae, false);
            // When the call is not ok an empty string is returned, so the quote token is simply
            // removed from the check-in reply.
            if (wr.ok)
            {
                return wr.message.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
