using Api.Framework;
using Api.Framework.Enums;
using Api.Framework.Events;
using Api.Framework.Model;
using Api.Framework.SDK;
using Chat.Framework;
using Chat.Framework.WXSdk.IPAD;
using Chat.Framework.WXSdk.Implement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace PluginHost
{
    /// <summary>
    /// Plays the host program's part for the plug-ins:
    ///   PluginHost [--data DIR] [--mysql CONNECTION] [--catalogue FILE] PLUGIN.dll...
    /// loads each Plugin subclass, logs in one client (account "robot") and starts them, then reads
    /// standard input a line at a time: "USER TEXT" is a private message from USER to the robot,
    /// "!order TRADE_PARENT_ID" raises the order notices of that stored order, and "!show NAME"
    /// opens that plug-in's window until it is closed. At the end of input the plug-ins are stopped.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            var dlls = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") ApiClient.Setting.DataPath = Path.GetFullPath(args[++i]);
                else if (args[i] == "--mysql") ApiClient.Setting.MySqlConnection = args[++i];
                else if (args[i] == "--catalogue") ApiClient.Setting.Catalogue = Path.GetFullPath(args[++i]);
                else dlls.Add(Path.GetFullPath(args[i]));
            }

            // A plug-in's own dependencies are found beside its DLL.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => dlls.Select(dll => Path.Combine(Path.GetDirectoryName(dll), new AssemblyName(e.Name).Name + ".dll"))
                .Where(File.Exists).Select(Assembly.LoadFrom).FirstOrDefault();

            var session = ApiClient.GetSession();
            var robot = session.FindRobotInfo("robot", ChatType.Private, false);
            if (robot == null) session.Insert(robot = new fl_robot_info { name = "robot", nick = "机器人" });
            var client = new WXClientImpl_IPAD { WeixinHao = robot.name, WeixinType = WeixinType.TBHELPER, Status = WxStatus.Online, User = new WxUser { Username = robot.name } };
            ChatClient.WXClient[client.WeixinHao] = client;

            var plugins = dlls.SelectMany(dll => Assembly.LoadFrom(dll).GetTypes())
                .Where(t => typeof(Plugin).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (Plugin)Activator.CreateInstance(t)).ToList();
            foreach (var plugin in plugins)
            {
                plugin.Start();
                Console.WriteLine("started {0}", plugin.Name);
            }

            var input = new StreamReader(Console.OpenStandardInput(), Encoding.UTF8);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                int space = line.IndexOf(' ');
                string head = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (head == "!show")
                {
                    var plugin = plugins.FirstOrDefault(p => p.Name == rest);
                    if (plugin == null) { Console.WriteLine("no plug-in named {0}", rest); continue; }
                    plugin.ShowForm();
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (form != null) Application.Run(form);
                }
                else if (head == "!order")
                {
                    var order = session.Find<fl_order_alimama>("select * from fl_order_alimama where trade_parent_id = @rest", new { rest }).FirstOrDefault();
                    var member = order == null ? null : session.FindMemberinfo(order.db_userid);
                    if (member == null) { Console.WriteLine("no claimed order {0}", rest); continue; }
                    foreach (OrderNoticeType type in new[] { OrderNoticeType.当前会员, OrderNoticeType.一级上级, OrderNoticeType.二级上级 })
                        foreach (var plugin in plugins)
                            plugin.SDK.RaiseOrderNotice(client, new OrderNoticeEvent { Member = member, Order = order, OrderNoticeType = type });
                }
                else
                {
                    var e = new ReciveIMEvent { Username = head, Message = rest, RobotName = robot.name, RobotInfo = robot, ChatType = ChatType.Private, Groupid = string.Empty };
                    foreach (var plugin in plugins) plugin.SDK.RaiseReciveIM(client, e);
                }
            }
            foreach (var plugin in plugins) plugin.Stop();
        }
    }
}
