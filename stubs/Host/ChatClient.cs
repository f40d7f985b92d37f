// Stand-in for the chat network clients of the host (Chat.Framework): a client prints what it posts.
// WXClientImpl_IPAD.SendPay stands in for the payment: it fails unless a test's own call enables it.
using Api.Framework.Enums;
using Chat.Framework.WXSdk.Implement;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Chat.Framework
{
    public static class ChatClient
    {
        /// <summary>
        /// The logged-in clients by account.
        /// </summary>
        public static ConcurrentDictionary<string, WXClient> WXClient { get; } = new ConcurrentDictionary<string, WXClient>();
    }
}

namespace Chat.Framework.WXSdk.Implement
{
    public enum WeixinType
    {
        WEIXIN,
        TBHELPER
    }

    public enum WxStatus
    {
        Offline,
        Online
    }

    public class WxUser
    {
        public string Username { get; set; }
    }

    public class WXClient
    {
        private static long lastId = DateTime.Now.Ticks;

        public string WeixinHao { get; set; }

        public WeixinType WeixinType { get; set; }

        public WxStatus Status { get; set; }

        public WxUser User { get; set; } = new WxUser();

        /// <summary>
        /// Posts to Moments; the answer holds the new post's id.
        /// </summary>
        public string SendCircle(string text)
        {
            long id = Interlocked.Increment(ref lastId);
            Console.WriteLine("{0} 朋友圈 {1}:\n{2}", WeixinHao, id, text.Replace("\r\n", "\n"));
            return "<SnsObject><id><![CDATA[" + id + "]]></id></SnsObject>";
        }

        public void SendCircleComment(string username, string id, string text)
        {
            Console.WriteLine("{0} 朋友圈 {1} 评论:\n{2}", username, id, text.Replace("\r\n", "\n"));
        }
    }
}

namespace Chat.Framework.WXSdk.IPAD
{
    public class WXClientImpl_IPAD : WXClient
    {
        /// <summary>
        /// Whether a payment goes through; only a test sets it.
        /// </summary>
        public static bool PaymentEnabled { get; set; }

        /// <summary>
        /// Pays amount (in fen) to username; returns an empty string on success, else the error.
        /// </summary>
        public string SendPay(string username, string remark, int amount, string password, int count, PayType payType, string bank)
        {
            if (!PaymentEnabled) return "支付服务不可用";
            Console.WriteLine("{0} {1} -> {2}: {3:0.00} ({4})", WeixinHao, payType, username, amount / 100d, remark);
            return string.Empty;
        }
    }
}
