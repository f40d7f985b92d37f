/*
 * Loads the withdrawal list and binds the plug-in config to the settings grid, saving the config
 * after each property change. Each request is joined with its member's name and payout account,
 * newest id first. Double-clicking an unreviewed row opens ExchangeStateForm on that same row
 * object. When the dialog closes, Review reads the edited state and remark back from the object
 * and stores them. On a return it refunds the points, then messages the member through the robot
 * that took the request, and the list is reloaded to show the result.
 */
using Api.Framework;
using Api.Framework.Model;
using Api.Framework.SDK;
using Api.Framework.Tools;
using PointManage.Entitys;
using PointManage.Properties;
using System;
using System.Linq;
using System.Windows.Forms;
using UI.Framework.Forms;

namespace PointManage
{
    /// <summary>
    /// The plug-in's window: the settings, saved on every change, and the withdrawal list, where a
    /// pending request is opened in ExchangeStateForm and the decision is carried out.
    /// </summary>
    public partial class MainForm : BaseForm
    {
        public MainForm()
        {
            InitializeComponent();
            Text = Resources.PluginName;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Binding and loading share one try, so an exception while binding also leaves the
                // list unloaded.
                settingControl1.Bind(PointManagePlugin.Config, 160);
                LoadExchangeList();
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        private void settingControl1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            Util.Save(PointManagePlugin.Config, "");
        }

        private void LoadExchangeList()
        {
            // The left join keeps a request whose member row is missing, with empty name and
            // account cells. Setting DataSource replaces the whole list, so a reload after Review
            // shows the stored state.
            dataGridView1.DataSource = ApiClient.GetSession().Find<exchange_list_temp>("select e.id, e.uid, m.username, m.usernick, m.alipay_num, m.alipay_name, e.point, e.time, e.robot_name, e.state, e.remark from fl_plugin_pointmanage_exchange_list e left join fl_member_info m on m.id = e.uid order by e.id desc");
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A header cell gives RowIndex -1. Rows already decided are ignored, so only an
                // unreviewed request can be opened.
                if (e.RowIndex < 0 || !(dataGridView1.Rows[e.RowIndex].DataBoundItem is exchange_list_temp exchange) || exchange.state != StateType.未审核) return;
                // The dialog's result is not looked at; whether anything is stored depends only on
                // the state left in exchange.
                using (var form = new ExchangeStateForm(exchange)) form.ShowDialog(this);
                Review(exchange);
                LoadExchangeList();
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        /// <summary>
        /// Stores the decision taken on a pending request: a return gives the points back. The
        /// member is told through the robot that took the request.
        /// </summary>
        internal void Review(exchange_list_temp exchange)
        {
            var session = ApiClient.GetSession();
            // The stored row is read again rather than trusting the grid copy. A request already
            // decided since the list loaded is then left alone, and a decision is applied at most
            // once.
            var row = session.Find<fl_plugin_pointmanage_exchange_list>("select * from fl_plugin_pointmanage_exchange_list where id = @id", new { exchange.id }).FirstOrDefault();
            if (row == null || row.state != StateType.未审核 || exchange.state == StateType.未审核) return;
            row.state = exchange.state;
            row.remark = exchange.remark;
            session.Update(row);
            var member = session.FindMemberinfo(row.uid);
            // The approval tip is the fallback, so 已审核 uses it.
            string tip = PointManagePlugin.Config.ExchangeAdoptTip;
            if (row.state == StateType.已退回)
            {
                // Rounding keeps the balance at two decimals: 10.5 + 20.25 gives 30.75 with no
                // stray binary digits.
                member.cur_point = Math.Round(member.cur_point + row.point, 2);
                session.Update(member);
                tip = PointManagePlugin.Config.ExchangeReturnTip;
            }
            else if (row.state == StateType.已没收) tip = PointManagePlugin.Config.ExchangeConfiscateTip;
            // Without a private-chat robot of that name nothing is sent, but the decision and
            // refund stay stored.
            var robot = session.FindRobotInfo(row.robot_name, ChatType.Private, false);
            // A null remark removes the [备注] placeholder, since String.Replace treats a null new
            // value as empty.
            if (robot != null)
                ApiClient.SendMessage(robot, member.username, tip.Replace("[兑换金额]", row.point.ToString()).Replace("[备注]", row.remark), string.Empty);
        }
    }
}
