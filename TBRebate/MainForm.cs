/*
 * Binds the plug-in config to the settings grid, saving it after each change, and shows every
 * robot with its promotion slots in an editable grid. The grid is filled from SessionExt with a
 * forced refresh. The button commits the open cell edit, writes one slot row per robot and clears
 * SessionExt's cache, so later readers query the new slots.
 */
using Api.Framework;
using Api.Framework.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TBRebate.Entitys;
using TBRebate.Properties;
using UI.Framework.Forms;

namespace TBRebate
{
    /// <summary>
    /// The plug-in's window: the settings, saved on every change, and the grid of robots with
    /// their promotion slots, saved with the button.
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
                settingControl1.Bind(TbRebatePlugin.Config, 160);
                // ToList gives the BindingList its own list, but the row objects are those
                // SessionExt caches, so grid edits show in the cache until the save clears it.
                dataGridView1.DataSource = new BindingList<tbinfo_temp>(ApiClient.GetSession().FindTbInfoTempGroups(true).ToList());
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        private void settingControl1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            Util.Save(TbRebatePlugin.Config, "");
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits the cell still being edited; without it the last typed value would not
                // reach the row.
                dataGridView1.EndEdit();
                SaveRobots((BindingList<tbinfo_temp>)dataGridView1.DataSource);
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        /// <summary>
        /// Stores each robot's slots (one row per robot) and drops the plug-in's cached copy.
        /// </summary>
        internal void SaveRobots(IEnumerable<tbinfo_temp> rows)
        {
            var session = ApiClient.GetSession();
            foreach (var row in rows)
            {
                // A robot with no slot row gets a new one keyed by its id, so SaveOrUpdate inserts
                // it, even when every slot field is empty.
                var slot = session.Find<fl_plugin_tbrebate_tbtgw>("select * from fl_plugin_tbrebate_tbtgw where robot_id = @ID", new { row.ID }).FirstOrDefault()
                    ?? new fl_plugin_tbrebate_tbtgw { robot_id = row.ID };
                slot.pid_chief_cps_name = row.pid_chief_cps_name;
                slot.pid_chief = row.pid_chief;
                slot.pid_deputy_cps_name = row.pid_deputy_cps_name;
                slot.pid_deputy = row.pid_deputy;
                slot.onoff = row.onoff;
                session.SaveOrUpdate(slot);
            }
            // Dropping the cache after the loop makes the next FindTbInfoTempGroups(false) query
            // the saved slots.
            SessionExt.Clear();
        }
    }
}
