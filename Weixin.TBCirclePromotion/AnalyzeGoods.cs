/*
 * Works two paths through the affiliate service. GatherFactory lists items with the first Alimama
 * account and inserts each unknown goods id as a waiting row. FindGoodsInfoToGoodsId takes a
 * stored row and sets a promotion link made for a named account and pid. Both use Stored to look
 * rows up by goods id, and Value to read an item field as invariant text or empty.
 */
using Api.Framework;
using Api.Framework.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Weixin.TBCirclePromotion.Entitys;

namespace Weixin.TBCirclePromotion
{
    /// <summary>
    /// Gathers goods through the affiliate service and makes their promotion links.
    /// </summary>
    class AnalyzeGoods
    {
        /// <summary>
        /// The stored goods row with its promotion link for the account and pid, or null when the
        /// goods or the account is unknown or the service has no link for it.
        /// </summary>
        public fl_plugin_tbcirclepromotion_goodsinfos FindGoodsInfoToGoodsId(string goodsId, Enums.GoodsSourceType source, string cpsName, string pid)
        {
            var goods = Stored(goodsId);
            var member = CpsClient.Members.FirstOrDefault(f => f.cpstype == CpsType.ALIMAMA && f.username == cpsName);
            // The pid needs at least four underscore-separated parts: for "a_b_c_d" site_id is "c"
            // and adzone_id is "d".
            string[] arr = (pid ?? string.Empty).Split('_');
            if (goods == null || member == null || arr.Length < 4) return null;
            try
            {
                // A service error, a missing "data" or a missing coupon_click_url throws, and the
                // catch turns it into null.
                var data = CpsClient.CreateAlimamaRequest(member).SendTaobao("taobao.tbk.privilege.get", new { item_id = goodsId, adzone_id = arr[3], site_id = arr[2] })["data"] as Dictionary<string, object>;
                // The link is set only on the returned object; nothing is written back here.
                goods.shopping_url = data["coupon_click_url"].ToString();
                return goods;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Stores the goods the service offers as waiting rows; goods already stored are skipped.
        /// </summary>
        public void GatherFactory()
        {
            var session = ApiClient.GetSession();
            // Only the first Alimama account is used; without one nothing is gathered.
            var member = CpsClient.Members.FirstOrDefault(f => f.cpstype == CpsType.ALIMAMA);
            if (member == null) return;
            var result = CpsClient.CreateAlimamaRequest(member).SendTaobao("taobao.tbk.item.get", new { fields = "num_iid,title,pict_url,zk_final_price,volume,nick", q = string.Empty });
            foreach (Dictionary<string, object> item in (ArrayList)result["n_tbk_item"])
            {
                string goodsId = Value(item, "num_iid");
                if (Stored(goodsId) != null) continue;
                // Coupon text "满100元减20元" gives a discount of 20; no match gives 0.
                var coupon = Regex.Match(Value(item, "coupon_info"), "满\\d+元减(\\d+)元");
                // The "0" prefix turns an empty volume or commission into 0 and leaves "123" as
                // 123. zk_final_price has no prefix, so an item without it makes the parse throw
                // and ends the loop.
                session.Insert(new fl_plugin_tbcirclepromotion_goodsinfos
                {
                    goods_id = goodsId,
                    goods_name = Value(item, "title"),
                    goods_desc = Value(item, "desc"),
                    goods_thumbnail_url = Value(item, "pict_url"),
                    sold_quantity = int.Parse("0" + Value(item, "volume")),
                    normal_price = double.Parse(Value(item, "zk_final_price"), CultureInfo.InvariantCulture),
                    mall_name = Value(item, "nick"),
                    category_id = Value(item, "category_id"),
                    coupon_discount = coupon.Success ? double.Parse(coupon.Groups[1].Value) : 0,
                    coupon_remain_quantity = Value(item, "coupon_remain_count"),
                    promotion_rate = double.Parse("0" + Value(item, "commission_rate"), CultureInfo.InvariantCulture),
                    shopping_url = Value(item, "item_url"),
                    state = Enums.StateType.待推广,
                    cur_time = DateTime.Now,
                    goods_source = Enums.GoodsSourceType.对象
                });
            }
        }

        private static fl_plugin_tbcirclepromotion_goodsinfos Stored(string goodsId)
        {
            return ApiClient.GetSession().Find<fl_plugin_tbcirclepromotion_goodsinfos>("select * from fl_plugin_tbcirclepromotion_goodsinfos where goods_id = @goodsId", new { goodsId }).FirstOrDefault();
        }

        private static string Value(Dictionary<string, object> item, string key)
        {
            // A missing key gives an empty string. Invariant culture writes 12.5 as "12.5" on any
            // machine, matching the invariant parses above.
            return item.TryGetValue(key, out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
