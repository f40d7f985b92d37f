/*
 * Holds a robot's chat identity together with its Alimama account name, PID, PID name and on/off
 * flag; the three string properties store an empty string in place of null or empty input.
 */
using Api.Framework.Model;
using Api.Framework.SDK;
using Easy4net.Attributes;
using Easy4net.Context;

namespace Weixin.TBCirclePromotion.Entitys
{
    class tbinfo_temp 
    { 
        /// <summary>
        /// 机器人ID
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// 群聊类型
        /// </summary>
        public ChatType chattype { get; set; }
        /// <summary>
        /// 群全称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 群昵称
        /// </summary>
        public string nick { get; set; }
        /// <summary>
        /// 阿里妈妈用户名
        /// </summary>
        private string _pid_cps_name;
        public string pid_cps_name
        {
            get { return _pid_cps_name; }set{
                // A null or empty value is stored as string.Empty, so once assigned this property
                // never reads null; a field that was never assigned still reads null.
                _pid_cps_name = string.IsNullOrEmpty(value) ? string.Empty : value;
            }
        }
        /// <summary>
        /// PID
        /// </summary>
        private string _pid;
        public string pid{get{return _pid; } set
        {
            _pid = string.IsNullOrEmpty(value) ? string.Empty : value;
        }}
        /// <summary>
        /// PID名称
        /// </summary>
        private string _pid_name;
        public string pid_name { get { return _pid_name; } set
        {
            _pid_name = string.IsNullOrEmpty(value) ? string.Empty : value;
        } }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool onoff { get; set; }
    }
}
