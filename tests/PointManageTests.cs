/*
 * Tests the points plugin by sending chat messages through a host fixture and then checking both
 * the reply text and the database rows. The messages cover check-in, binding a payout account,
 * balance, withdrawal and review. Each test builds its own fixture and plugin, seeds members and
 * orders with direct SQL or inserts, and often backdates or rewrites rows between messages to
 * reach the next state. Withdrawal requests are read back in id order, so their positions match
 * the order in which they were created. Some settings are changed on the plugin's static Config
 * partway through a test to switch which rule applies.
 */
using Api.Framework.Enums;
using Chat.Framework.WXSdk.IPAD;
using PointManage;
using PointManage.Entitys;
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    public class PointManageTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own fixture and
        /// session.
        /// </summary>
        private readonly HostFixture host = new HostFixture();
        private readonly PointManagePlugin plugin = new PointManagePlugin();

        /// <summary>
        /// Each test starts with the plugin already running.
        /// </summary>
        public PointManageTests() => plugin.Start();

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Ordering by id puts requests in creation order, which the index-based lookups below
        /// depend on.
        /// </summary>
        private fl_plugin_pointmanage_exchange_list[] Requests() =>
            host.Session.Find<fl_plugin_pointmanage_exchange_list>("select * from fl_plugin_pointmanage_exchange_list order by id").ToArray();

        [Fact]
        public void CheckinRewardsOnceADayAndCountsTheStreak()
        {
            var member = host.Member("u1");
            // A sentence that only contains the check-in word gets no reply, so the command has to
            // be the whole message.
            Assert.Empty(host.Say(plugin, "u1", "明天再打卡"));
            plugin.Stop();
            plugin.Start();
            string reply = host.Say(plugin, "u1", "签到");
            Assert.DoesNotContain("每日只可以签到一次哦", reply);
            double point = host.Reload(member).cur_point;
            // The reward is random within this range. The reply must show the exact stored value,
            // which is why it is read back from the member first.
            Assert.InRange(point, 0.01, 0.05);
            Assert.Contains("【获得奖励】" + point + " 积分", reply);
            Assert.Contains("【连续签到】1 次", reply);

            // A second check-in on the same day is refused and the balance does not change.
            Assert.Contains("每日只可以签到一次哦", host.Say(plugin, "u1", "签到"));
            Assert.Equal(point, host.Reload(member).cur_point);

            // Moving the last check-in back one day makes the next one count as consecutive:
            // streak 2, total 2. Either check-in word is accepted.
            host.Session.ExcuteSQL("update fl_plugin_pointmanage_checkin_info set time = @time", new { time = DateTime.Now.AddDays(-1) });
            reply = host.Say(plugin, "u1", "打卡");
            Assert.Contains("【连续签到】2 次", reply);
            Assert.Contains("【签到次数】2 次", reply);

            // A three-day gap resets the streak to 1, while the total keeps counting up to 3.
            host.Session.ExcuteSQL("update fl_plugin_pointmanage_checkin_info set time = @time", new { time = DateTime.Now.AddDays(-3) });
            reply = host.Say(plugin, "u1", "签到");
            Assert.Contains("【连续签到】1 次", reply);
            Assert.Contains("【签到次数】3 次", reply);
        }

        [Fact]
        public void BindingStoresThePayoutAccount()
        {
            var member = host.Member("u1");
            // The command is the keyword, the account and the name separated by spaces. Both
            // values end up on the member row.
            string reply = host.Say(plugin, "u1", "绑定 18100000000 张三");
            Assert.Contains("【姓名】张三", reply);
            Assert.Contains("【账号】18100000000", reply);
            Assert.Equal("18100000000", host.Reload(member).alipay_num);
            Assert.Equal("张三", host.Reload(member).alipay_name);
        }

        [Fact]
        public void BalanceCountsPendingOrders()
        {
            var member = host.Member("u1", 12.5);
            // Taobao orders: 1.5 and 2.5 are counted as pending, giving 2 orders and 4.00, while
            // the settled 9 is left out. Pinduoduo adds 1 order and 1.00, so the total is 3 orders
            // and 5.00.
            host.Session.Insert(new Api.Framework.Model.fl_order_alimama { db_userid = member.id, db_userpoint = 1.5, db_status = SystemOrderStatus.订单付款 });
            host.Session.ExcuteSQL("insert into fl_order_alimama (db_userid, db_userpoint, db_status) values (@id, 2.5, 1005)", new { member.id });
            host.Session.Insert(new Api.Framework.Model.fl_order_alimama { db_userid = member.id, db_userpoint = 9, db_status = SystemOrderStatus.订单结算 });
            host.Session.Insert(new Api.Framework.Model.fl_order_pinduoduo { db_userid = member.id, db_userpoint = 1, db_status = SystemOrderStatus.订单付款 });

            // A longer sentence gets no reply; only the exact balance keyword is answered.
            Assert.Empty(host.Say(plugin, "u1", "我的积分怎么用"));
            string reply = host.Say(plugin, "u1", "余额");
            Assert.Contains("【剩余积分】12.5 积分", reply);
            Assert.Contains("【淘宝待结】2笔/4.00元", reply);
            Assert.Contains("【多多待结】1笔/1.00元", reply);
            Assert.Contains("【待结汇总】3笔/5.00元", reply);
        }

        [Fact]
        public void WithdrawalNeedsTheMinimumAndABoundAccount()
        {
            var member = host.Member("u1", 0.5);
            Assert.Empty(host.Say(plugin, "u1", "今天能提现吗"));
            // With 0.5 points the one-point minimum is reported. Once the balance is 10, the next
            // refusal is for the missing payout account, and neither attempt stores a request.
            Assert.Contains("您当前有0.5积分,最低1积分才可以提现", host.Say(plugin, "u1", "提现"));
            host.Session.ExcuteSQL("update fl_member_info set cur_point = 10 where id = @id", new { member.id });
            Assert.Contains("请告诉我们您的支付宝收款账号", host.Say(plugin, "u1", "提现"));
            Assert.Empty(Requests());
        }

        [Fact]
        public void WithdrawalDeductsUpToTheMaximumOncePerDay()
        {
            var member = host.Member("u1", 150);
            host.Say(plugin, "u1", "绑定 18100000000 张三");
            // With 150 points a withdrawal is capped at 100. That amount is deducted at once,
            // leaving 50, and stored as an unreviewed request.
            string reply = host.Say(plugin, "u1", "提现");
            Assert.Contains("【申请金额】100积分", reply);
            Assert.Contains("【剩余金额】50积分", reply);
            Assert.Equal(50, host.Reload(member).cur_point);
            var request = Assert.Single(Requests());
            Assert.Equal(StateType.未审核, request.state);
            Assert.Equal(100, request.point);

            // The default limit is one exchange a day. After raising it to 2, the refusal is
            // instead for the 100 points still under review, and no second request or deduction
            // happens.
            Assert.Contains("您今日已兑换1次", host.Say(plugin, "u1", "提现"));
            PointManagePlugin.Config.Exchange_Num = 2;
            Assert.Contains("您有100积分正在审核", host.Say(plugin, "u1", "提现"));
            Assert.Single(Requests());
            Assert.Equal(50, host.Reload(member).cur_point);
        }

        [Fact]
        public void AutomaticTransferPaysOrFallsBackToReview()
        {
            // Automatic transfer first logs why it cannot pay: no payment password, then the
            // payment service being off. Each time it still stores a request for manual review and
            // sends the review reply.
            PointManagePlugin.Config.Exchange_PayType = PayType.转账;
            PointManagePlugin.Config.Exchange_Num = 5;
            var member = host.Member("u1", 20);
            host.Say(plugin, "u1", "绑定 18100000000 张三");

            Assert.Contains("客服会在24小时内处理", host.Say(plugin, "u1", "提现"));
            Assert.Contains("未设置支付密码", host.Output.ToString());

            host.Session.Insert(new Api.Framework.Model.fl_weixin_password { robot_id = host.Robot.id, password = "123456" });
            // Earlier requests are rewritten to state 2 and the balance reset to 20, so each
            // attempt starts the same way.
            host.Session.ExcuteSQL("update fl_plugin_pointmanage_exchange_list set state = 2", null);
            host.Session.ExcuteSQL("update fl_member_info set cur_point = 20 where id = @id", new { member.id });
            Assert.Contains("客服会在24小时内处理", host.Say(plugin, "u1", "提现"));
            Assert.Contains("支付服务不可用", host.Output.ToString());

            host.Session.ExcuteSQL("update fl_plugin_pointmanage_exchange_list set state = 2", null);
            host.Session.ExcuteSQL("update fl_member_info set cur_point = 20 where id = @id", new { member.id });
            WXClientImpl_IPAD.PaymentEnabled = true;
            // With payments enabled the 20 points are paid directly. The request is stored as
            // automatic and already reviewed, and the two earlier fallbacks remain as manual rows.
            Assert.Contains("您申请的20积分已发放,请注意查收!\n\nPs:请及时查询微信红包", host.Say(plugin, "u1", "提现"));
            Assert.Equal(0, host.Reload(member).cur_point);
            var paid = Requests().Last();
            Assert.True(paid.IsTransmatic);
            Assert.Equal(20, paid.point);
            Assert.Equal(StateType.已审核, paid.state);
            Assert.Equal(2, Requests().Count(r => !r.IsTransmatic));

            // With a 30-point cap on automatic payouts, the 20 already paid plus another 20 would
            // be 40. This attempt therefore falls back to review, and only one automatic request
            // exists.
            PointManagePlugin.Config.Exchange_Transmatic_SumPoint = 30;
            host.Session.ExcuteSQL("update fl_member_info set cur_point = 20 where id = @id", new { member.id });
            Assert.Contains("客服会在24小时内处理", host.Say(plugin, "u1", "提现"));
            Assert.Single(Requests(), r => r.IsTransmatic);
        }

        [Fact]
        public void ReviewStoresTheDecisionAndTellsTheMember()
        {
            // Each member binds an account and withdraws all 30 points, giving three pending
            // requests in creation order.
            var members = new[] { host.Member("a", 30), host.Member("b", 30), host.Member("c", 30) };
            foreach (var member in members)
            {
                host.Say(plugin, member.username, "绑定 1810000000 某人");
                host.Say(plugin, member.username, "提现");
            }
            var form = new MainForm();
            var rows = Requests();
            // Approving keeps the deduction, returning refunds the 30 points, and confiscating
            // keeps them deducted. This gives final balances of 0, 30 and 0, and each member is
            // told the outcome and the remark.
            form.Review(new exchange_list_temp { id = rows[0].id, state = StateType.已审核 });
            form.Review(new exchange_list_temp { id = rows[1].id, state = StateType.已退回, remark = "账号有误" });
            form.Review(new exchange_list_temp { id = rows[2].id, state = StateType.已没收, remark = "刷单" });
            form.Dispose();

            string output = host.Output.ToString();
            Assert.Contains("robot -> a:\n一一一一兑 换 成 功一一一一\n您申请的30积分已发放", output);
            Assert.Contains("robot -> b:\n一一一一兑 换 失 败一一一一\n您申请的30积分已退回!\n原因:账号有误", output);
            Assert.Contains("robot -> c:\n一一一一兑 换 失 败一一一一\n您申请的30积分已没收!\n原因:刷单", output);
            Assert.Equal(new[] { StateType.已审核, StateType.已退回, StateType.已没收 }, Requests().Select(r => r.state).ToArray());
            Assert.Equal(new double[] { 0, 30, 0 }, members.Select(m => host.Reload(m).cur_point).ToArray());
        }
    }
}
