// Stand-in for the chat-robot host program (Api.Framework): its database, settings and the chat
// network. Sending a message prints it on standard output.
using Api.Framework.Cps;
using Api.Framework.Enums;
using Api.Framework.Model;
using Api.Framework.SDK;
using Api.Framework.Sys;
using Easy4net.Context;
using Easy4net.DBUtility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ZXing;
using ZXing.QrCode;

namespace Api.Framework.Sys
{
    /// <summary>
    /// The host's settings.
    /// </summary>
    public class Setting
    {
        public SystemConfig SystemConfig { get; set; } = new SystemConfig();

        /// <summary>
        /// Folder of the host's SQLite database, the plug-ins' config files and the QR images.
        /// </summary>
        public string DataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "data");

        /// <summary>
        /// When set, the host's database is this MySQL/MariaDB connection instead of the SQLite file.
        /// </summary>
        public string MySqlConnection { get; set; }

        /// <summary>
        /// The item catalogue (JSON) that the affiliate stand-in answers from.
        /// </summary>
        public string Catalogue { get; set; } = "catalogue.json";

        /// <summary>
        /// Shares of an order's commission: the buyer, the inviters and the group leader.
        /// </summary>
        public double UserRate { get; set; } = 0.5;
        public double OneLevelRate { get; set; } = 0.1;
        public double TwoLevelRate { get; set; } = 0.05;
        public double LeaderRate { get; set; } = 0.05;
    }

    public class SystemConfig
    {
        public string msg_error { get; set; } = "系统繁忙,请稍后再试!";

        public string point_name { get; set; } = "积分";
    }
}

namespace Api.Framework
{
    public static class ApiClient
    {
        private static readonly HashSet<string> prepared = new HashSet<string>();

        public static Setting Setting { get; set; } = new Setting();

        /// <summary>
        /// The host's database; its tables are created on first use.
        /// </summary>
        public static Session GetSession()
        {
            Directory.CreateDirectory(Setting.DataPath);
            var config = string.IsNullOrEmpty(Setting.MySqlConnection)
                ? new ConnectionConfig { DatabaseType = DatabaseType.SQLite, ConnectionString = "Data Source=" + Path.Combine(Setting.DataPath, "robot.db") }
                : new ConnectionConfig { DatabaseType = DatabaseType.MySql, ConnectionString = Setting.MySqlConnection };
            var session = SessionFactory.GetSession(config);
            lock (prepared)
            {
                if (prepared.Add(config.ConnectionString))
                {
                    Prepare<fl_member_info>(session);
                    Prepare<fl_robot_info>(session);
                    Prepare<fl_weixin_password>(session);
                    Prepare<fl_cps_member>(session);
                    Prepare<fl_order_alimama>(session);
                    Prepare<fl_order_pinduoduo>(session);
                    Prepare<fl_query_hist>(session);
                }
            }
            return session;
        }

        private static void Prepare<T>(Session session)
        {
            if (!session.TableExist<T>()) session.CreateTable<T>();
        }

        /// <summary>
        /// Sends a chat message: fills the host's common variables and prints it.
        /// </summary>
        public static void SendMessage(fl_robot_info robot, string username, string text, string groupid)
        {
            var member = GetSession().Find<fl_member_info>("select * from fl_member_info where username = @username", new { username }).FirstOrDefault();
            text = text.Replace("[机器人账号]", robot.name).Replace("[机器人昵称]", robot.nick).Replace("[账号]", username)
                .Replace("[昵称]", member?.usernick ?? username).Replace("[积分名称]", Setting.SystemConfig.point_name);
            Console.WriteLine("{0} -> {1}{2}:\n{3}", robot.name, username, string.IsNullOrEmpty(groupid) ? "" : " @" + groupid, text.Replace("\r\n", "\n"));
        }

        /// <summary>
        /// Short-link stand-in: a short address made from a hash of the url.
        /// </summary>
        public static string ShortURL(string url) => "https://t.robot.invalid/" + Hash(url).Substring(0, 8);

        /// <summary>
        /// Writes a PNG with a QR code of the url and returns its path.
        /// </summary>
        public static string GetQRImage(string title, string content, string price, string couponPrice, string coupon, string picture, string url, string template)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Setting.DataPath, "qr")).FullName;
            string path = Path.Combine(folder, Hash(url).Substring(0, 16) + ".png");
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new QrCodeEncodingOptions { Width = 300, Height = 300, CharacterSet = "UTF-8" } };
            using (var image = writer.Write(url)) image.Save(path, ImageFormat.Png);
            return path;
        }

        internal static string Hash(string text)
        {
            using (var sha = SHA1.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }
    }

    public static class CpsClient
    {
        public static List<fl_cps_member> Members => ApiClient.GetSession().Find<fl_cps_member>("select * from fl_cps_member");

        public static AlimamaApi CreateAlimamaRequest(fl_cps_member member) => new AlimamaApi(member);

        /// <summary>
        /// Copies the catalogue's orders (that one, when tradeId is given) that are not stored yet.
        /// </summary>
        public static void UpdateOrder(CpsType type, DateTime from, DateTime to, string tradeId)
        {
            var session = ApiClient.GetSession();
            foreach (var order in AlimamaApi.LoadCatalogue().orders)
            {
                if (!string.IsNullOrEmpty(tradeId) && order.trade_parent_id != tradeId) continue;
                if (session.Find<fl_order_alimama>("select * from fl_order_alimama where trade_id = @trade_id", new { order.trade_id }).Any()) continue;
                var point = session.FindItemPoint(null, order.commission, type);
                session.Insert(new fl_order_alimama
                {
                    trade_parent_id = order.trade_parent_id,
                    trade_id = order.trade_id,
                    item_title = order.item_title,
                    alipay_total_price = order.alipay_total_price,
                    db_status = order.status,
                    db_userpoint = point.UserPoint,
                    db_point = JsonConvert.SerializeObject(point)
                });
            }
        }
    }

    public static class EventClient
    {
        /// <summary>
        /// Writes a log line.
        /// </summary>
        public static void OnEvent(object sender, string text)
        {
            Console.WriteLine("[{0:HH:mm:ss}] {1}: {2}", DateTime.Now, (sender as Plugin)?.Name ?? sender?.GetType().Name, text);
        }
    }
}
