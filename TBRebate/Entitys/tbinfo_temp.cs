using System.ComponentModel;

namespace TBRebate.Entitys
{
    /// <summary>
    /// Row of the robot grid: a robot with its promotion slots (empty when it has none).
    /// </summary>
    public class tbinfo_temp
    {
        [DisplayName("机器人ID"), ReadOnly(true)]
        public long ID { get; set; }

        [DisplayName("机器人账号"), ReadOnly(true)]
        public string name { get; set; }

        [DisplayName("机器人昵称"), ReadOnly(true)]
        public string nick { get; set; }

        [DisplayName("主推广位阿里妈妈用户名")]
        public string pid_chief_cps_name { get; set; }

        [DisplayName("主推广位PID")]
        public string pid_chief { get; set; }

        [DisplayName("副推广位阿里妈妈用户名")]
        public string pid_deputy_cps_name { get; set; }

        [DisplayName("副推广位PID")]
        public string pid_deputy { get; set; }

        [DisplayName("开关")]
        public bool onoff { get; set; }
    }
}
