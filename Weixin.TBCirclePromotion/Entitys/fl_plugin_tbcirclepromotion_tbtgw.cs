using Api.Framework.SDK;
using Easy4net.Attributes;
using Easy4net.Context;

namespace Weixin.TBCirclePromotion.Entitys
{
    /// <summary>
    /// Links one robot to its promotion account. FirstOrDefault is used on lookup, so only one row
    /// per robot_id is used.
    /// </summary>
    public class fl_plugin_tbcirclepromotion_tbtgw
    {
        /// <summary>
        /// 机器人ID
        /// </summary>
        [Field]
        public long robot_id{get;set;}
        /// <summary>
        /// 阿里妈妈用户名
        /// </summary>
        [Field]
        public string pid_cps_name { get; set; }
        /// <summary>
        /// PID
        /// </summary>
        [Field]
        public string pid{get;set;}
        /// <summary>
        /// pid名称
        /// </summary>
        [Field]
        public string pid_name{get;set;}
        /// <summary>
        /// 是否开启
        /// </summary>
        [Field]
        public bool onoff { get; set; }
    }
}
