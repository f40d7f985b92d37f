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
            // The split is on the literal four-character text \r\n, not on a line break. This is
            // because of the verbatim string. Empty pieces are dropped.
            Class1.Config.SendTaskTimes = value.ToString().Split(new string[] { @"\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
