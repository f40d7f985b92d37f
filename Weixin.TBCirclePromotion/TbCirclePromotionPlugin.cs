/*
 * Start creates the plug-in's two tables if they are missing. It then reads the static Config that
 * MainForm binds to and starts a SendCircleFriendThread at a 60 000 ms period. ShowForm keeps one
 * live window and brings it to the front, and Stop halts the thread and closes the window. Each
 * method catches its own exceptions and logs only the message, so a failure part-way through Start
 * leaves the later steps undone, for example no thread when reading the config throws.
 */
using Api.Framework;
using Api.Framework.SDK;
using System;
using Weixin.TBCirclePromotion.Entitys;

namespace Weixin.TBCirclePromotion
{
    /// <summary>
    /// 淘宝朋友圈推广插件: posts gathered goods to Moments at the configured times.
    /// </summary>
    public class TbCirclePromotionPlugin : Plugin
    {
        /// <summary>
        /// Static, so the form can reach the settings without a plug-in reference. It stays null
        /// until Start has read it.
        /// </summary>
        public static Config Config;

        private MainForm mainForm = null;

        private SendCircleFriendThread sendCircleFriendThread = null;

        public TbCirclePromotionPlugin()
        {
            Name = "淘宝朋友圈推广";
            Note = "定时把采集的淘宝商品推广到朋友圈";
        }

        public override void Start()
        {
            try
            {
                var session = ApiClient.GetSession();
                if (!session.TableExist<fl_plugin_tbcirclepromotion_goodsinfos>())
                    session.CreateTable<fl_plugin_tbcirclepromotion_goodsinfos>();
                if (!session.TableExist<fl_plugin_tbcirclepromotion_tbtgw>())
                    session.CreateTable<fl_plugin_tbcirclepromotion_tbtgw>();
                Config = this.ReadConfig<Config>();
                // The job checks the time windows and the interval itself, so once a minute is enough.
                sendCircleFriendThread = new SendCircleFriendThread();
                sendCircleFriendThread.Start(60 * 1000);
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }

        public override void ShowForm()
        {
            try
            {
                // IsDisposed is true once the user has closed the window, so a new window is made
                // instead of activating a disposed one.
                if (mainForm == null || mainForm.IsDisposed)
                {
                    mainForm = new MainForm();
                    mainForm.Show();
                }
                mainForm.Activate();
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }

        public override void Stop()
        {
            try
            {
                sendCircleFriendThread?.Stop();
                // Clearing the references makes a second Stop do nothing, and the next ShowForm
                // builds a new window.
                sendCircleFriendThread = null;
                if (mainForm != null)
                {
                    mainForm.CloseForm();
                    mainForm = null;
                }
            }
            catch (Exception ex)
            {
                this.OnLog(ex.Message);
            }
        }
    }
}
