/*
 * Drives the circle-promotion plug-in through HostFixture: each test writes a three-item catalogue
 * (2001 to 2003), registers an alimama account and creates the goods table, then saves a Config,
 * starts the plug-in and runs SendCircleFriendThread by hand. Results are read from the captured
 * output and from the goods table. TbCirclePromotionPlugin.Config is static, so a test changes
 * settings after Start by writing to it directly. Dispose stops the plug-in before the fixture
 * puts standard output back.
 */
using Api.Framework;
using Api.Framework.Enums;
using Api.Framework.Model;
using Api.Framework.Tools;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Weixin.TBCirclePromotion;
using Weixin.TBCirclePromotion.Control;
using Weixin.TBCirclePromotion.Entitys;
using Xunit;

namespace Tests
{
    public class CirclePromotionTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in declaration order, so the fixture points ApiClient.Setting at
        /// a fresh data folder before the plug-in is built; xUnit makes a new instance per test, so
        /// each test gets its own folder and database.
        /// </summary>
        private readonly HostFixture host = new HostFixture();
        private readonly TbCirclePromotionPlugin plugin = new TbCirclePromotionPlugin();

        public CirclePromotionTests()
        {
            // Each catalogue item costs 50 with coupon "满30元减5元"; the gathering test expects
            // exactly these to come back as normal_price 50 and coupon_discount 5 on goods 2003.
            File.WriteAllText(ApiClient.Setting.Catalogue, JsonConvert.SerializeObject(new
            {
                items = new[] { "2001", "2002", "2003" }.Select(id => new { num_iid = id, title = "商品" + id, desc = "描述" + id, pict_url = "https://img.robot.invalid/" + id + ".jpg", item_url = "https://item.taobao.com/item.htm?id=" + id, nick = "店铺", zk_final_price = "50", volume = 10, commission_rate = 10, coupon_info = "满30元减5元" })
            }));
            host.Session.Insert(new fl_cps_member { cpstype = CpsType.ALIMAMA, username = "alimama1" });
            // Created here because Waiting inserts goods before the plug-in has started.
            host.Session.CreateTable<fl_plugin_tbcirclepromotion_goodsinfos>();
        }

        public void Dispose()
        {
            plugin.Stop();
            host.Dispose();
        }

        /// <summary>
        /// An empty name makes Util.Save use the same path that Plugin.ReadConfig reads, so Start
        /// sees this config; withAccount then saves the robot's pid through the window's own save
        /// path.
        /// </summary>
        private void Start(Config config, bool withAccount = true)
        {
            Util.Save(config, "");
            plugin.Start();
            if (withAccount) new MainForm().SaveRobots(new[] { new tbinfo_temp { ID = host.Robot.id, pid_cps_name = "alimama1", pid = "mm_1_2_3", onoff = true } });
        }

        private void Waiting(params string[] ids)
        {
            // Every row is waiting (待推广), priced 50 with a discount of 5, so its ids match
            // catalogue entries.
            foreach (var id in ids)
                host.Session.Insert(new fl_plugin_tbcirclepromotion_goodsinfos { goods_id = id, goods_name = "商品" + id, goods_desc = "描述" + id, normal_price = 50, coupon_discount = 5, coupon_remain_quantity = "", state = Enums.StateType.待推广, cur_time = DateTime.Now, goods_source = Enums.GoodsSourceType.对象 });
        }

        private fl_plugin_tbcirclepromotion_goodsinfos[] Goods() =>
            host.Session.Find<fl_plugin_tbcirclepromotion_goodsinfos>("select * from fl_plugin_tbcirclepromotion_goodsinfos order by goods_id").ToArray();

        /// <summary>
        /// A window that excludes the current time: at 09:30 this gives 12:00-23:59:59, at 15:00 it
        /// gives 00:00-11:59:59.
        /// </summary>
        private static string OtherHalfOfTheDay() => DateTime.Now.Hour < 12 ? "12:00-23:59:59" : "00:00-11:59:59";

        [Fact]
        public void RunInsideAWindowPostsTheWaitingGoodsAndComments()
        {
            Waiting("2001", "2002");
            Start(new Config { SendTaskTimes = new[] { OtherHalfOfTheDay() }, Switch = SwitchType.关 }, withAccount: true);
            // Nothing may be posted while the only window excludes the current time.
            Assert.DoesNotContain("朋友圈", host.Output.ToString());

            // Widening the window to the whole day is the only change before the second run.
            TbCirclePromotionPlugin.Config.SendTaskTimes = new[] { "00:00-23:59:59" };
            new SendCircleFriendThread().Run(null, false);
            string output = host.Output.ToString();
            // Group 1 is the new post's id and group 2 the second image's path, which must hold a
            // QR code for a short link; the comment must be posted under that same id.
            var post = Regex.Match(output, "robot 朋友圈 (\\d+):\n今日好物推荐,扫码领券购买!\n\\[图片=(.+?)\\]\\[图片=(.+?)\\]");
            Assert.True(post.Success, output);
            Assert.StartsWith("https://t.robot.invalid/", Util.DecodeQRCode(post.Groups[2].Value));
            Assert.Contains("robot 朋友圈 " + post.Groups[1].Value + " 评论:\n长按图片识别二维码", output);
            Assert.All(Goods(), g => Assert.Equal(Enums.StateType.已推广, g.state));
            // The send time must be written back to the saved config, not just kept in memory.
            Assert.InRange(plugin.ReadConfig<Config>().RecordSendTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void WindowsTypedOneALineAndTheIntervalGateThePost()
        {
            Waiting("2001");
            Start(new Config { Switch = SwitchType.关, Interval_Circle = 30, RecordSendTime = DateTime.Now.AddMinutes(-5) });
            // The trailing CRLF must not add an empty window: two lines typed give a length of 2.
            new ArrayControl().SetValue(OtherHalfOfTheDay() + "\r\n00:00-23:59:59\r\n");
            Assert.Equal(2, TbCirclePromotionPlugin.Config.SendTaskTimes.Length);

            // The second window covers now, but the last send was 5 minutes ago, under the
            // 30-minute interval, so no post is expected.
            new SendCircleFriendThread().Run(null, false);
            Assert.DoesNotContain("朋友圈", host.Output.ToString());

            // 31 minutes is past the 30-minute interval, so this run must post.
            TbCirclePromotionPlugin.Config.RecordSendTime = DateTime.Now.AddMinutes(-31);
            new SendCircleFriendThread().Run(null, false);
            Assert.Contains("robot 朋友圈", host.Output.ToString());
        }

        [Fact]
        public void GatheringRunsWhenTheWaitingStockIsAtOrBelowTheTrigger()
        {
            Waiting("2001", "2002");
            // Two waiting goods exceed the trigger of 1, so starting must not gather; no account
            // is saved.
            Start(new Config { SendTaskTimes = new[] { "00:00-23:59:59" }, GatherTouchNum = 1 }, withAccount: false);
            Assert.Equal(2, Goods().Length);

            // Now 2 waiting goods are at the trigger of 2, so gathering must run; only 2003 is
            // added, because 2001 and 2002 are already stored.
            TbCirclePromotionPlugin.Config.GatherTouchNum = 2;
            new SendCircleFriendThread().Run(null, false);
            var goods = Goods();
            Assert.Equal(new[] { "2001", "2002", "2003" }, goods.Select(g => g.goods_id).ToArray());
            Assert.Equal(Enums.StateType.待推广, goods[2].state);
            Assert.Equal("商品2003", goods[2].goods_name);
            Assert.Equal(50, goods[2].normal_price);
            Assert.Equal(5, goods[2].coupon_discount);
        }

        [Fact]
        public void AccountTypedIntoTheWindowIsSaved()
        {
            Start(new Config { Switch = SwitchType.关 });
            // Types into the robot grid as a user would; the pid must reach the account table for
            // this robot.
            HostFixture.TypeIntoRobotGridAndSave(plugin, "pid", "mm_1_4_5");
            Assert.Equal("mm_1_4_5", host.Session.Find<fl_plugin_tbcirclepromotion_tbtgw>("select * from fl_plugin_tbcirclepromotion_tbtgw where robot_id = @id", new { host.Robot.id }).Single().pid);
        }
    }
}
