using System;
using UI.Framework.Entitys;

namespace Weixin.TBCirclePromotion.Control
{
    class ArrayControl : PropertyGridEditStyle
    {
        public ArrayControl()
        {
            this.UITypeEditorEditStyle = System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }
        public override string GetValue()
        {
            return "点击";
        }

        public override void SetValue(object value)
        {
            // Each line typed in the editor is one window. Empty lines are dropped.
            TbCirclePromotionPlugin.Config.SendTaskTimes = value.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
