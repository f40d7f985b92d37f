namespace TBRebate
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabSetting = new System.Windows.Forms.TabPage();
            this.tabRobot = new System.Windows.Forms.TabPage();
            this.settingControl1 = new UI.Framework.Controls.SettingControl();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.buttonSave = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSetting);
            this.tabControl1.Controls.Add(this.tabRobot);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            // 
            // tabSetting
            // 
            this.tabSetting.Controls.Add(this.settingControl1);
            this.tabSetting.Name = "tabSetting";
            this.tabSetting.Text = "插件设置";
            // 
            // tabRobot
            // 
            this.tabRobot.Controls.Add(this.dataGridView1);
            this.tabRobot.Controls.Add(this.buttonSave);
            this.tabRobot.Name = "tabRobot";
            this.tabRobot.Text = "机器人推广位";
            // 
            // settingControl1
            // 
            this.settingControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingControl1.Name = "settingControl1";
            this.settingControl1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.settingControl1_PropertyValueChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            // 
            // buttonSave
            // 
            this.buttonSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Text = "保存";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.tabControl1);
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabSetting;
        private System.Windows.Forms.TabPage tabRobot;
        private UI.Framework.Controls.SettingControl settingControl1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button buttonSave;
    }
}
