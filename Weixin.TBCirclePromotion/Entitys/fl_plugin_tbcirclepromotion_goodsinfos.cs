using Easy4net.Attributes;
using Easy4net.Context;
using System;

namespace Weixin.TBCirclePromotion.Entitys
{
    /// <summary>
    /// One collected item. A state of 1 means it is still waiting to be posted, and the row is
    /// deleted 15 days after cur_time.
    /// </summary>
    class fl_plugin_tbcirclepromotion_goodsinfos : base_model
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        [Field]
        public string goods_id { get; set; }
        /// <summary>
        /// 商品标题
        /// </summary>
        [Field]
        public string goods_name { get; set; }
        /// <summary>
        /// 商品描述
        /// </summary>
        [Field]
        public string goods_desc { get; set; }
        /// <summary>
        /// 商品缩略图
        /// </summary>
        [Field]
        public string goods_thumbnail_url { get; set; }
        /// <summary>
        /// 已售数量
        /// </summary>
        [Field]
        public int sold_quantity { get; set; }
        /// <summary>
        /// 商品单价
        /// </summary>
        [Field]
        public double normal_price { get; set; }
        /// <summary>
        /// 店铺名称
        /// </summary>
        [Field]
        public string mall_name { get; set; }
        /// <summary>
        /// 类目ID(通过类目ID反向获取已选品类信息中预先选择的类目信息)
        /// </summary>
        [Field]
        public string category_id { get; set; }
        /// <summary>
        /// 优惠券金额(优惠券减免金额，取值可能为0)
        /// </summary>
        [Field]
        public double coupon_discount { get; set; }
        /// <summary>
        /// 优惠券剩余数量(优惠券剩余数量(根据渠道备案公共库(pid)上https权限，判断是否展示剩余数量）)
        /// </summary>
        [Field]
        public string coupon_remain_quantity { get; set; }
        /// <summary>
        /// 佣金比例
        /// </summary>
        [Field]
        public double promotion_rate { get; set; }
        /// <summary>
        /// 商品购买链接
        /// </summary>
        [Field]
        public string shopping_url { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        [Field]
        public Enums.StateType state { get; set; }
        /// <summary>
        /// 时间   
        /// </summary>
        [Field]
        public DateTime cur_time { get; set; }
        /// <summary>
        /// 采集来源
        /// </summary>
        [Field]
        public Enums.GoodsSourceType goods_source { get; set; }
    }
}
