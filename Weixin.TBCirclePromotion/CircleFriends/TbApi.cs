namespace Weixin.TBCirclePromotion.CircleFriends
{
    /// <summary>
    /// Short links and 淘口令: TBRebate's TbApi.
    /// </summary>
    class TbApi : TBRebate.TbApi
    {
    }
}
