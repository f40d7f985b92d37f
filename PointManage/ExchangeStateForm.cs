/*
 * Edits one withdrawal record in a settings control bound to it. When the form closes after the
 * state has left 未审核, the user is asked to confirm saving.
 */
using DevExpress.XtraEditors;
using PointManage.Entitys;
using PointManage.Properties;
using System;
using UI.Framework.Forms;

namespace PointManage
{
    public partial class ExchangeStateForm : BaseForm
    {
        exchange_list_temp exchange;

        public ExchangeStateForm(exchange_list_temp exchange)
        {
            InitializeComponent();
            Text = Resources.ExchangeStateTitle;
            this.exchange = exchange;
        }

        private void ExchangeStateForm_Load(object sender, EventArgs e)
        {
            try
            {
                settingControl1.Bind(exchange, 80);
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }

        private void ExchangeStateForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // If the user declines, the state goes back to 未审核 and the remark is cleared. The
                // close itself is never cancelled.
                if (exchange.state != StateType.未审核)
                {
                    if (XtraMessageBox.Show("是否保存?", "温馨提示", System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
                    {
                        exchange.state = StateType.未审核;
                        exchange.remark = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex, "系统错误");
            }
        }
    }
}
