using Easy4net.Attributes;
using Easy4net.Context;

namespace TBRebate.Entitys
{
    /// <summary>
    /// A robot's promotion slots: the chief slot for members whose spending reaches
    /// Config.Point, the deputy slot for the others.
    /// </summary>
    public class fl_plugin_tbrebate_tbtgw : base_model
    {
        /// <summary>
        /// 机器人ID
        /// </summary>
        [Field]
        public long robot_id { get; set; }
        /// <summary>
        /// 主推广位阿里妈妈用户名
        /// </summary>
        [Field]
        public string pid_chief_cps_name { get; set; }
        /// <summary>
        /// 主推广位PID
        /// </summary>
        [Field]
        public string pid_chief { get; set; }
        /// <summary>
        /// 副推广位阿里妈妈用户名
        /// </summary>
        [Field]
        public string pid_deputy_cps_name { get; set; }
        /// <summary>
        /// 副推广位PID
        /// </summary>
        [Field]
        public string pid_deputy { get; set; }
        /// <summary>
        /// 开关
        /// </summary>
        [Field]
        public bool onoff { get; set; }
    }
}
