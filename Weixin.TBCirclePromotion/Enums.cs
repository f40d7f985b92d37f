namespace Weixin.TBCirclePromotion
{
    class Enums
    {
        /// <summary>
        /// State of a gathered goods row; 1 is waiting to be posted.
        /// </summary>
        public enum StateType
        {
            待推广 = 1,
            已推广
        }

        /// <summary>
        /// Where a goods row was gathered from.
        /// </summary>
        public enum GoodsSourceType
        {
            对象 = 1
        }
    }
}
