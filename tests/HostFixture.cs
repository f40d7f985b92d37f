using Api.Framework;
using Api.Framework.Model;
using Api.Framework.SDK;
using Api.Framework.Sys;
using Chat.Framework;
using Chat.Framework.WXSdk.IPAD;
using Chat.Framework.WXSdk.Implement;
using Easy4net.Context;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays the host's part as PluginHost does, in a fresh data folder: one logged-in client and
    /// its robot; what is sent (standard output) is captured.
    /// </summary>
    public class HostFixture : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        public readonly StringWriter Output = new StringWriter();
        public readonly fl_robot_info Robot = new fl_robot_info { name = "robot", nick = "机器人" };
        public readonly WXClientImpl_IPAD Client = new WXClientImpl_IPAD { WeixinHao = "robot", WeixinType = WeixinType.TBHELPER, Status = WxStatus.Online, User = new WxUser { Username = "robot" } };

        public HostFixture()
        {
            string data = Path.Combine(Path.GetTempPath(), "robot-tests", Guid.NewGuid().ToString("N"));
            ApiClient.Setting = new Setting { DataPath = data, Catalogue = Path.Combine(data, "catalogue.json") };
            Session.Insert(Robot);
            ChatClient.WXClient.Clear();
            ChatClient.WXClient[Client.WeixinHao] = Client;
            Console.SetOut(Output);
        }

        public Session Session => ApiClient.GetSession();

        public fl_member_info Member(string username, double points = 0, long inviter = 0)
        {
            var member = new fl_member_info { username = username, usernick = username + "昵称", cur_point = points, inviter_id = inviter };
            Session.Insert(member);
            return member;
        }

        public fl_member_info Reload(fl_member_info member) => Session.FindMemberinfo(member.id);

        /// <summary>
        /// A private message from user to the robot; returns what was sent in answer.
        /// </summary>
        public string Say(Plugin plugin, string user, string text)
        {
            int start = Output.GetStringBuilder().Length;
            plugin.SDK.RaiseReciveIM(Client, new ReciveIMEvent { Username = user, Message = text, RobotName = Robot.name, RobotInfo = Robot, ChatType = ChatType.Private, Groupid = "" });
            return Output.ToString().Substring(start);
        }

        /// <summary>
        /// Opens the plug-in's window as the host does, selects the robot tab, types value into the
        /// first row's cell of the column bound to property, as a user would, presses 保存 and closes the window.
        /// </summary>
        public static void TypeIntoRobotGridAndSave(Plugin plugin, string property, string value)
        {
            plugin.ShowForm();
            var form = Application.OpenForms.Cast<Form>().Last();
            try
            {
                var grid = (DataGridView)form.Controls.Find("dataGridView1", true).Single();
                ((TabControl)grid.Parent.Parent).SelectedTab = (TabPage)grid.Parent;
                grid.CurrentCell = grid.Rows[0].Cells[grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == property).Index];
                Assert.True(grid.BeginEdit(false), "the cell does not start an edit");
                grid.EditingControl.Text = value;
                grid.EndEdit();
                ((Button)form.Controls.Find("buttonSave", true).Single()).PerformClick();
            }
            finally
            {
                form.Close();
            }
        }

        public void Dispose()
        {
            Console.SetOut(console);
            WXClientImpl_IPAD.PaymentEnabled = false;
        }
    }
}
