/*
 * Tests the Taobao rebate plugin against a catalogue file that stands in for remote item and order
 * lookups. The constructor writes that file, registers a CPS account and saves chief and deputy
 * slot IDs for the fixture's robot before the tests send messages. Orders are either inserted
 * locally with a fixed point split or exist only in the catalogue. Tests check reply text,
 * broadcast output and stored rows, and cover order claiming, order notices, keyword search,
 * item-link rebate replies, QR and title lookup, and saving a slot from the window grid.
 */
using Api.Framework;
using Api.Framework.Cps;
using Api.Framework.Enums;
using Api.Framework.Events;
using Api.Framework.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using TBRebate;
using TBRebate.Entitys;
using Xunit;

namespace Tests
{
    public class TBRebateTests : IDisposable
    {
        private const string LongTitle = "夏季新款纯棉宽松百搭圆领短袖男士潮流上衣";
        private readonly HostFixture host = new HostFixture();
        private readonly TbRebatePlugin plugin = new TbRebatePlugin();

        public TBRebateTests()
        {
            // Four items cover a valid coupon, a long title with no coupon, a zero commission rate
            // and an expired coupon. The one order exists only here, not in the database.
            File.WriteAllText(ApiClient.Setting.Catalogue, JsonConvert.SerializeObject(new
            {
                items = new object[]
                {
                    Item("1001", "碎花连衣裙", "100", 20, new { coupon_info = "满50元减10元" }),
                    Item("1002", LongTitle, "50", 10, new { }),
                    Item("1003", "赠品", "9.9", 0, new { }),
                    Item("1004", "过期券衬衫", "80", 10, new { coupon_info = "满50元减10元", coupon_expired = true })
                },
                orders = new[] { new { trade_parent_id = "200000000000000001", trade_id = "200000000000000002", item_title = "衬衫", alipay_total_price = 90, commission = 18, status = 1001 } }
            }));
            host.Session.Insert(new fl_cps_member { cpstype = CpsType.淘宝, username = "alimama1" });
            // The clear runs before the plugin starts, after the CPS account insert.
            SessionExt.Clear();
            plugin.Start();
            // The robot gets a chief slot and a deputy slot on the same account, which the keyword
            // search test tells apart.
            new MainForm().SaveRobots(new[] { new tbinfo_temp { ID = host.Robot.id, pid_chief_cps_name = "alimama1", pid_chief = "mm_1_11_12", pid_deputy_cps_name = "alimama1", pid_deputy = "mm_1_21_22" } });
        }

        public void Dispose()
        {
            plugin.Stop();
            host.Dispose();
        }

        private static object Item(string id, string title, string price, double rate, object extra)
        {
            var item = Newtonsoft.Json.Linq.JObject.FromObject(new { num_iid = id, title, pict_url = "https://img.robot.invalid/" + id + ".jpg", item_url = "https://item.taobao.com/item.htm?id=" + id, nick = "店铺" + id, zk_final_price = price, volume = 100, commission_rate = rate });
            // Extra fields are merged on top of the common item fields, so coupon data is added
            // per item.
            item.Merge(Newtonsoft.Json.Linq.JObject.FromObject(extra));
            return item;
        }

        private fl_order_alimama Order(string id, long userid, SystemOrderStatus status)
        {
            // The sub-order number is the parent number plus "9". The stored point split gives the
            // member 4.5 and the first-level inviter 1.8.
            var order = new fl_order_alimama { trade_parent_id = id, trade_id = id + "9", item_title = "连衣裙", alipay_total_price = 90, db_userid = userid, db_status = status, db_robotname = host.Robot.name, db_point = JsonConvert.SerializeObject(new ItemPoint { UserPoint = 4.5, AwardOne = 1.8 }) };
            host.Session.Insert(order);
            return order;
        }

        private fl_order_alimama Stored(string id) => host.Session.Find<fl_order_alimama>("select * from fl_order_alimama where trade_parent_id = @id", new { id }).Single();

        [Fact]
        public void ClaimingAnOrderBindsItToTheSender()
        {
            var member = host.Member("u1");
            // A user ID of 0 leaves the order unclaimed. The plugin restarts after the insert, and
            // then the claim must produce exactly one message.
            Order("100000000000000001", 0, SystemOrderStatus.订单付款);
            plugin.Stop();
            plugin.Start();
            string reply = host.Say(plugin, "u1", "100000000000000001");
            Assert.Single(reply.Split(new[] { "robot -> u1:" }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Contains("一一一一绑 定 成 功一一一一\n连衣裙\n【订单编号】100000000000000001", reply);
            Assert.Contains("【返利积分】4.5 积分", reply);
            Assert.Equal(member.id, Stored("100000000000000001").db_userid);

            // This number is only in the catalogue, with commission 18, so it is found there and
            // bound. The reply reports 9 points.
            reply = host.Say(plugin, "u1", "200000000000000001");
            Assert.Contains("【返利积分】9 积分", reply);
            Assert.Equal(member.id, Stored("200000000000000001").db_userid);
        }

        [Fact]
        public void ClaimingFailsForAnotherUsersOrAnUnknownOrder()
        {
            host.Member("u1");
            Order("100000000000000001", host.Member("u2").id, SystemOrderStatus.订单付款);
            Assert.Contains("这个订单号已被其他用户绑定", host.Say(plugin, "u1", "100000000000000001"));
            // This number is neither in the database nor in the catalogue.
            Assert.Contains("抱歉,找不到这个订单", host.Say(plugin, "u1", "300000000000000001"));
        }

        [Fact]
        public void OrderNoticesGoToTheMemberTheInviterAndTheLeader()
        {
            var inviter = host.Member("李四", 3);
            var member = host.Member("张三", 0, inviter.id);
            var order = Order("100000000000000001", member.id, SystemOrderStatus.订单结算);
            // The member's settlement notice shows the sub-order number, while the inviter's
            // notice shows the 1.8 award and the inviter's balance of 3.
            plugin.SDK.RaiseOrderNotice(host.Client, new OrderNoticeEvent { Member = member, Order = order, OrderNoticeType = OrderNoticeType.当前会员 });
            plugin.SDK.RaiseOrderNotice(host.Client, new OrderNoticeEvent { Member = member, Order = order, OrderNoticeType = OrderNoticeType.一级上级 });
            string output = host.Output.ToString();
            Assert.Contains("robot -> 张三:\n一一一一订 单 结 算一一一一\n连衣裙\n【订单编号】100000000000000001\n【子订单号】1000000000000000019", output);
            Assert.Contains("robot -> 李四:\n一一一一获 得 提 成一一一一\n【下级昵称】张三\n【付款金额】1.8 积分\n【剩余积分】3 积分", output);

            plugin.SDK.RaiseOrderNotice(host.Client, new OrderNoticeEvent { Member = host.Member("王五", 5), Order = order, OrderNoticeType = OrderNoticeType.团长 });
            Assert.Contains("robot -> 王五:\n一一一一获 得 提 成一一一一", host.Output.ToString());

            // With a custom template, the consumer placeholder is filled in. The leader
            // placeholder becomes empty because 李四 has no inviter.
            TbRebatePlugin.Config.OrderSettlementTip = "[消费者昵称]的上级:[上级昵称]";
            plugin.SDK.RaiseOrderNotice(host.Client, new OrderNoticeEvent { Member = inviter, Order = order, OrderNoticeType = OrderNoticeType.当前会员 });
            Assert.Contains("robot -> 李四:\n李四昵称的上级:\n", host.Output.ToString());
        }

        [Fact]
        public void KeywordSearchUsesTheChiefSlotFromThePointThreshold()
        {
            // The API object is only used to build the expected links for each slot.
            var api = new AlimamaApi(null);
            // A purchase-point balance of 20 gets the chief slot, while 19 gets the deputy slot.
            // Both the spaced and the unspaced search forms are answered.
            host.Session.ExcuteSQL("update fl_member_info set buy_point = 20 where id = @id", new { host.Member("chief").id });
            host.Session.ExcuteSQL("update fl_member_info set buy_point = 19 where id = @id", new { host.Member("deputy").id });
            string reply = host.Say(plugin, "chief", "有没有 连衣裙");
            Assert.Contains("找到【连衣裙】相关宝贝!", reply);
            Assert.Contains(ApiClient.ShortURL(api.ComposeTbCms("mm_1_11_12", "连衣裙")), reply);
            Assert.Contains(ApiClient.ShortURL(api.ComposeTbCms("mm_1_21_22", "连衣裙")), host.Say(plugin, "deputy", "找连衣裙"));
        }

        [Fact]
        public void ItemLinkReplyComputesTheRebate()
        {
            host.Member("u1");
            string reply = host.Say(plugin, "u1", "https://item.taobao.com/item.htm?id=1001");
            Assert.Contains("优惠信息查询中.....", reply);
            // Item 1001: 100 minus the 10 coupon is 90, and 20% of that is 18, shown as 9 rebate
            // points. The saving is 10 + 9 = 19.
            Assert.Contains("【宝贝原价】100 积分\n【立即减免】10 积分\n【券后返佣】9 积分\n【为您节约】19元", reply);
            // Without a coupon: 50 at 10% is 5, shown as 2.5. The expired coupon on item 1004 is
            // ignored, so 80 at 10% is 8, shown as 4.
            Assert.Contains("【宝贝原价】50 积分\n【返利红包】2.5 积分", host.Say(plugin, "u1", "https://item.taobao.com/item.htm?id=1002"));
            // A zero commission rate and an unknown ID both get the ended reply.
            Assert.Contains("活动已结束,暂无其他优惠", host.Say(plugin, "u1", "https://item.taobao.com/item.htm?id=1003"));
            Assert.Contains("【宝贝原价】80 积分\n【返利红包】4 积分", host.Say(plugin, "u1", "https://item.taobao.com/item.htm?id=1004"));
            Assert.Contains("活动已结束,暂无其他优惠", host.Say(plugin, "u1", "https://item.taobao.com/item.htm?id=9999"));
            // Of the five queries, four leave a history row.
            Assert.Equal(4, host.Session.Find<fl_query_hist>("select * from fl_query_hist").Count);
        }

        [Fact]
        public void ItemIsFoundFromAQRImageOrItsTitle()
        {
            host.Member("u1");
            // The QR code encodes the link to item 1002, so both the image message and the bare
            // long title lead to the same rebate.
            string image = ApiClient.GetQRImage("", "", "", "", "", "", "https://item.taobao.com/item.htm?id=1002", "");
            Assert.Contains("【返利红包】2.5 积分", host.Say(plugin, "u1", "[图片=" + image + "]"));
            Assert.Contains("【返利红包】2.5 积分", host.Say(plugin, "u1", LongTitle));
        }

        [Fact]
        public void SlotTypedIntoTheWindowIsSaved()
        {
            // Typing into the chief column and saving replaces the slot stored for the robot.
            HostFixture.TypeIntoRobotGridAndSave(plugin, "pid_chief", "mm_1_31_32");
            Assert.Equal("mm_1_31_32", host.Session.Find<fl_plugin_tbrebate_tbtgw>("select * from fl_plugin_tbrebate_tbtgw where robot_id = @id", new { host.Robot.id }).Single().pid_chief);
        }
    }
}
