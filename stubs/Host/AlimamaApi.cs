// Stand-in for the affiliate service that the host's SDK (Api.Framework.Cps) talks to: it answers
// from a local item catalogue file (JSON, ApiClient.Setting.Catalogue; a sample is stubs/catalogue.json).
// The links it makes point at the reserved .invalid domain.
using Api.Framework.Enums;
using Api.Framework.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Api.Framework.Cps
{
    public class AlimamaApi
    {
        public class Coupon
        {
            /// <summary>
            /// 0 while the coupon is valid.
            /// </summary>
            public int retStatus { get; set; }

            /// <summary>
            /// The plain promotion link, without the coupon.
            /// </summary>
            public string clickUrl { get; set; }
        }

        internal class Catalogue
        {
            public List<JObject> items = new List<JObject>();
            public List<Order> orders = new List<Order>();
        }

        internal class Order
        {
            public string trade_parent_id, trade_id, item_title;
            public double alipay_total_price, commission;
            public SystemOrderStatus status;
        }

        private readonly fl_cps_member member;

        public AlimamaApi(fl_cps_member member)
        {
            this.member = member;
        }

        internal static Catalogue LoadCatalogue()
        {
            string path = ApiClient.Setting.Catalogue;
            return File.Exists(path) ? JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(path)) : new Catalogue();
        }

        /// <summary>
        /// Answers a call of the service's API; param is an anonymous object of its arguments.
        /// </summary>
        public Dictionary<string, object> SendTaobao(string method, object param)
        {
            var args = param.GetType().GetProperties().ToDictionary(p => p.Name, p => Convert.ToString(p.GetValue(param)));
            var items = LoadCatalogue().items;
            switch (method)
            {
                case "taobao.tbk.item.get":
                    return ItemList(items.Where(i => ((string)i["title"]).Contains(args["q"])));
                case "taobao.tbk.item.info.get":
                    var ids = args["num_iids"].Split(',');
                    return ItemList(items.Where(i => ids.Contains((string)i["num_iid"])));
                case "taobao.tbk.privilege.get":
                    var item = items.FirstOrDefault(i => (string)i["num_iid"] == args["item_id"]) ?? throw NoResult();
                    var data = new Dictionary<string, object>
                    {
                        ["max_commission_rate"] = (double?)item["commission_rate"] ?? 0,
                        ["coupon_click_url"] = string.Format("https://uland.robot.invalid/coupon?itemId={0}&pid=mm_{1}_{2}_{3}", args["item_id"], member.id, args["site_id"], args["adzone_id"])
                    };
                    if (item["coupon_info"] != null) data["coupon_info"] = (string)item["coupon_info"];
                    return new Dictionary<string, object> { ["data"] = data };
                case "taobao.tbk.spread.get":
                    return new Dictionary<string, object> { ["content"] = ApiClient.ShortURL(args["url"]) };
                case "taobao.tbk.tpwd.create":
                    return new Dictionary<string, object> { ["model"] = "￥" + ApiClient.Hash(args["url"]).Substring(0, 11) + "￥" };
                default:
                    throw new NotSupportedException(method);
            }
        }

        /// <summary>
        /// The coupon state of a link made by taobao.tbk.privilege.get; null when the item pays no commission.
        /// </summary>
        public Coupon CheckCoupon(string url)
        {
            string id = Regex.Match(url ?? "", "itemId=(\\d+)").Groups[1].Value;
            var item = LoadCatalogue().items.FirstOrDefault(i => (string)i["num_iid"] == id);
            if (item == null || ((double?)item["commission_rate"] ?? 0) <= 0) return null;
            return new Coupon { retStatus = (bool?)item["coupon_expired"] == true ? 1 : 0, clickUrl = url.Replace("/coupon?", "/click?") };
        }

        public string ComposeTbCms(string pid, string keywords)
        {
            return string.Format("https://ai.robot.invalid/search?pid={0}&key={1}", pid, Uri.EscapeDataString(keywords));
        }

        public string ComposeTbClick(string itemId, string picture, string tkl, string url)
        {
            return string.Format("https://page.robot.invalid/item?id={0}&tkl={1}&url={2}", itemId, Uri.EscapeDataString(tkl), Uri.EscapeDataString(url));
        }

        private static Dictionary<string, object> ItemList(IEnumerable<JObject> items)
        {
            var list = new ArrayList(items.Select(i => i.Properties().ToDictionary(p => p.Name, p => ((JValue)p.Value).Value)).ToList());
            if (list.Count == 0) throw NoResult();
            return new Dictionary<string, object> { ["n_tbk_item"] = list };
        }

        private static Exception NoResult() => new Exception("{\"error_response\":{\"code\":15,\"sub_msg\":\"无结果\"}}");
    }
}
