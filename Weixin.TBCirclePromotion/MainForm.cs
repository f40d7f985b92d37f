/*
 * Shows the plug-in's settings next to a grid with one row per robot, joined with that robot's
 * stored promotion account if it has one. The settings control edits the static
 * TbCirclePromotionPlugin.Config in place, and each property change writes that whole object out
 * at once. Grid edits stay in the BindingList set as DataSource at load until the save button
 * hands that same list to SaveRobots.
 */
using Api.Framework;
using Api.Framework.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Weixin.TBCirclePromotion.Entitys;
using UI.Framework.Forms;

namespace Weixin.TBCirclePromotion
{
    /// <summary>
    /// The plug-in's window: the settings, saved on every change, and the grid of robots with
    /// their promotion accounts, saved with the button.
    /// </summary>
    public partial class MainForm : BaseForm
    {
        public MainForm()
        {
            InitializeComponent();
            Text = "淘宝朋友圈推广";
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                settingControl1.Bind(TbCirclePromotionPlugin.Config, 160);
                // The left join keeps every robot, even one without an account row, whose account
                // columns then come back empty. r.id is aliased to ID to match the row type's ID
                // property.
                dataGridView1.DataSource = new BindingList<tbinfo_temp>(ApiClient.GetSession().Find<tbinfo_temp>("select r.id as ID, r.name, r.nick, t.pid_cps_name, t.pid, t.pid_name, t.onoff from fl_robot_info r left join fl_plugin_tbcirclepromotion_tbtgw t on t.robot_id = r.id order by r.id"));
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        private void settingControl1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            Util.Save(TbCirclePromotionPlugin.Config, "");
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // EndEdit commits the cell still being edited, so its value reaches the bound row
                // before the list is saved.
                dataGridView1.EndEdit();
                SaveRobots((BindingList<tbinfo_temp>)dataGridView1.DataSource);
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        /// <summary>
        /// Stores each robot's promotion account (one row per robot).
        /// </summary>
        internal void SaveRobots(IEnumerable<tbinfo_temp> rows)
        {
            var session = ApiClient.GetSession();
            foreach (var row in rows)
            {
                // Deleting before inserting keeps at most one account row per robot: saving again
                // replaces the row instead of adding a second. A robot with empty account fields
                // still gets a row. The two statements run without a transaction, so a failing
                // insert leaves that robot with no row.
                session.ExcuteSQL("delete from fl_plugin_tbcirclepromotion_tbtgw where robot_id = @ID", new { row.ID });
                session.Insert(new fl_plugin_tbcirclepromotion_tbtgw { robot_id = row.ID, pid_cps_name = row.pid_cps_name, pid = row.pid, pid_name = row.pid_name, onoff = row.onoff });
            }
        }
    }
}
