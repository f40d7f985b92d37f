// Stand-in for the chat-robot host's SDK helpers (Api.Framework.Tools): only the members the plug-ins call.
using Api.Framework.SDK;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ZXing;

namespace Api.Framework.Tools
{
    public static class Tools
    {
        /// <summary>
        /// Length with a CJK (non-ASCII) character counted as 2.
        /// </summary>
        public static int GetStringLength(string text) => text.Sum(c => c > 127 ? 2 : 1);
    }

    public static class Util
    {
        /// <summary>
        /// The text of the QR code in an image, or an empty string.
        /// </summary>
        public static string DecodeQRCode(string path)
        {
            using (var image = new Bitmap(path))
                return new BarcodeReader().Decode(image)?.Text ?? string.Empty;
        }

        /// <summary>
        /// Saves a plug-in's config where Plugin.ReadConfig reads it.
        /// </summary>
        public static void Save(object config, string name)
        {
            File.WriteAllText(ConfigPath(config.GetType(), name), JsonConvert.SerializeObject(config, Formatting.Indented));
        }

        internal static string ConfigPath(Type type, string name)
        {
            if (string.IsNullOrEmpty(name)) name = type.GetCustomAttribute<ConfigAttribute>()?.Name ?? type.FullName;
            return Path.Combine(Directory.CreateDirectory(Path.Combine(ApiClient.Setting.DataPath, "config")).FullName, name + ".json");
        }
    }

    /// <summary>
    /// A job run at once on Start (on the caller's thread), then every period until Stop.
    /// </summary>
    public abstract class TimerTask
    {
        private Timer timer;

        public abstract void Run(object state, bool timedOut);

        public void Start(int periodMilliseconds)
        {
            Run(null, false);
            timer = new Timer(state => Run(state, false), null, periodMilliseconds, periodMilliseconds);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
