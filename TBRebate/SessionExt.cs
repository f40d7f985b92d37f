/*
 * Keeps the joined robot and slot list in one static field shared by every session. The first
 * call, or one with refresh, queries; later calls return the same list until Clear drops it.
 */
using Easy4net.Context;
using System.Collections.Generic;
using TBRebate.Entitys;

namespace TBRebate
{
    /// <summary>
    /// The robots with their promotion slots, read once and kept until Clear.
    /// </summary>
    public static class SessionExt
    {
        private static List<tbinfo_temp> tbInfoTemps;

        public static List<tbinfo_temp> FindTbInfoTempGroups(this Session session, bool refresh)
        {
            // The left join keeps robots without slots, their slot fields empty.
            if (tbInfoTemps == null || refresh)
                tbInfoTemps = session.Find<tbinfo_temp>("select r.id as ID, r.name, r.nick, t.pid_chief_cps_name, t.pid_chief, t.pid_deputy_cps_name, t.pid_deputy, t.onoff from fl_robot_info r left join fl_plugin_tbrebate_tbtgw t on t.robot_id = r.id order by r.id");
            return tbInfoTemps;
        }

        public static void Clear()
        {
            tbInfoTemps = null;
        }
    }
}
