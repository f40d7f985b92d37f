// Stand-in for CsharpHttpHelper: JSON through Newtonsoft.Json, and a plain HTTP POST to an endpoint.
using Newtonsoft.Json;
using System;
using System.Net;

namespace CsharpHttpHelper
{
    public class AuthEndpoint
    {
        public int Appid { get; set; }
        public string Enckey { get; set; }
        public string Host { get; set; }
        public string Method { get; set; }
    }

    public class WebResult
    {
        public bool ok { get; set; }
        public object message { get; set; }
    }

    public class HttpHelper
    {
        public static T JsonToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// Posts the endpoint's method and app id to its Host; ok is false when the request fails.
        /// </summary>
        public WebResult SendData(AuthEndpoint endpoint, bool encrypt)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    string body = "appid=" + endpoint.Appid + "&method=" + Uri.EscapeDataString(endpoint.Method ?? "");
                    return new WebResult { ok = true, message = client.UploadString(endpoint.Host, body) };
                }
            }
            catch (Exception ex)
            {
                return new WebResult { ok = false, message = ex.Message };
            }
        }
    }
}
