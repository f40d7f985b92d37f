using Api.Framework.Cps;
using System.Text.RegularExpressions;

namespace TBRebate
{
    /// <summary>
    /// Item links, short links and 淘口令 through the affiliate API.
    /// </summary>
    public class TbApi
    {
        /// <summary>
        /// The item id of the first item link in the text (its id or itemId parameter), else an empty string.
        /// </summary>
        public string GetUrlItemId(string text, AlimamaApi api)
        {
            var url = Regex.Match(text ?? string.Empty, "(ht|f)tps?://[^\\s\\]]+");
            return url.Success ? Regex.Match(url.Value, "[?&](?:id|itemId)=(\\d+)").Groups[1].Value : string.Empty;
        }

        public string GetShortUrl(AlimamaApi api, string url)
        {
            return api.SendTaobao("taobao.tbk.spread.get", new { url })["content"].ToString();
        }

        public string GetTklUrl(AlimamaApi api, string url, string text, string logo)
        {
            return api.SendTaobao("taobao.tbk.tpwd.create", new { text, url, logo })["model"].ToString();
        }
    }
}
