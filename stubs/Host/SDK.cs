// Stand-in for the chat-robot host's plug-in SDK (Api.Framework.SDK, Api.Framework.Events): only the
// members the plug-ins call. The host raises the events through PluginSDK.
using Api.Framework.Enums;
using Api.Framework.Model;
using Api.Framework.Tools;
using Easy4net.Context;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Api.Framework.Events
{
    public class OrderNoticeEvent : EventArgs
    {
        /// <summary>
        /// The order's member; for 团长, the group leader who gets the notice.
        /// </summary>
        public fl_member_info Member { get; set; }

        public object Order { get; set; }

        public OrderNoticeType OrderNoticeType { get; set; }
    }
}

namespace Api.Framework.SDK
{
    /// <summary>
    /// Names a plug-in's config file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public abstract class Plugin
    {
        public Image Logo { get; set; }

        public string Name { get; set; }

        public string Note { get; set; }

        public PluginSDK SDK { get; } = new PluginSDK();

        public virtual void Start() { }

        public virtual void Stop() { }

        public virtual void ShowForm() { }

        /// <summary>
        /// The saved config (see Util.Save), else a new one.
        /// </summary>
        public T ReadConfig<T>() where T : new()
        {
            string path = Util.ConfigPath(typeof(T), "");
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }

        public void OnLog(string message) => EventClient.OnEvent(this, message);
    }

    public class PluginSDK
    {
        public event EventHandler<ReciveIMEvent> ReciveIMEvent;

        public event EventHandler<Events.OrderNoticeEvent> OrderNoticeEvent;

        public void RaiseReciveIM(object sender, ReciveIMEvent e) => ReciveIMEvent?.Invoke(sender, e);

        public void RaiseOrderNotice(object sender, Events.OrderNoticeEvent e) => OrderNoticeEvent?.Invoke(sender, e);
    }

    /// <summary>
    /// A chat message received by a robot.
    /// </summary>
    public class ReciveIMEvent : EventArgs
    {
        private fl_member_info member;

        public string Message { get; set; }

        public string Username { get; set; }

        public string RobotName { get; set; }

        public string Groupid { get; set; }

        public ChatType ChatType { get; set; }

        public fl_robot_info RobotInfo { get; set; }

        /// <summary>
        /// The sender's member row (created on first contact); the same object until refreshed.
        /// </summary>
        public fl_member_info GetMemberinfo(bool refresh = false)
        {
            if (member == null || refresh)
            {
                var session = ApiClient.GetSession();
                member = session.FindMemberinfo(this);
                if (member == null) session.Insert(member = new fl_member_info { username = Username, usernick = Username });
            }
            return member;
        }

        public void SendMessage(string text, bool at) => ApiClient.SendMessage(RobotInfo, Username, text, Groupid);
    }

    /// <summary>
    /// The host's queries on its own tables.
    /// </summary>
    public static class SessionExtensions
    {
        /// <summary>
        /// Adds (签到增加, also to sum_point) or deducts (钱包转账) points and saves the member.
        /// </summary>
        public static void ChangePoint(this Session session, PointType type, double point, fl_member_info member, string remark, string groupid)
        {
            if (type == PointType.钱包转账) member.cur_point = Math.Round(member.cur_point - point, 2);
            else
            {
                member.cur_point = Math.Round(member.cur_point + point, 2);
                member.sum_point = Math.Round(member.sum_point + point, 2);
            }
            session.Update(member);
        }

        public static fl_member_info FindMemberinfo(this Session session, ReciveIMEvent e) =>
            session.Find<fl_member_info>("select * from fl_member_info where username = @username", new { username = e.Username }).FirstOrDefault();

        public static fl_member_info FindMemberinfo(this Session session, long id) =>
            session.Find<fl_member_info>("select * from fl_member_info where id = @id", new { id }).FirstOrDefault();

        public static fl_robot_info FindRobotInfo(this Session session, string name, ChatType chatType, bool refresh) =>
            session.Find<fl_robot_info>("select * from fl_robot_info where name = @name", new { name }).FirstOrDefault();

        public static fl_weixin_password FindWeixinpassword(this Session session, long robotId) =>
            session.Find<fl_weixin_password>("select * from fl_weixin_password where robot_id = @robotId", new { robotId }).FirstOrDefault();

        /// <summary>
        /// Splits a commission into points by the host's rates.
        /// </summary>
        public static ItemPoint FindItemPoint(this Session session, fl_member_info member, double commission, CpsType type)
        {
            var setting = ApiClient.Setting;
            var point = new ItemPoint
            {
                Commission = commission,
                UserPoint = Math.Round(commission * setting.UserRate, 2),
                AwardOne = Math.Round(commission * setting.OneLevelRate, 2),
                AwardTwo = Math.Round(commission * setting.TwoLevelRate, 2),
                AwardCreate = Math.Round(commission * setting.LeaderRate, 2)
            };
            point.SumPoint = Math.Round(point.UserPoint + point.AwardOne + point.AwardTwo + point.AwardCreate, 2);
            return point;
        }
    }
}
