// Stand-in for the host's UI library (UI.Framework) and DevExpress's XtraMessageBox: plain WinForms.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace UI.Framework.Forms
{
    public class BaseForm : Form
    {
        public void ShowError(Exception ex, string caption)
        {
            MessageBox.Show(this, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void CloseForm()
        {
            if (!IsDisposed) Close();
        }
    }
}

namespace UI.Framework.Controls
{
    /// <summary>
    /// A property grid of an object's settings.
    /// </summary>
    public class SettingControl : PropertyGrid
    {
        public void Bind(object obj, int labelWidth)
        {
            SelectedObject = obj;
        }
    }
}

namespace UI.Framework.Entitys
{
    /// <summary>
    /// Edits a text in a multi-line box.
    /// </summary>
    public class PropertyGridRichText : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return TextDialog.Edit(context?.PropertyDescriptor?.DisplayName, value as string) ?? value;
        }
    }

    /// <summary>
    /// An editor whose value is typed one item per line and handed to SetValue.
    /// </summary>
    public abstract class PropertyGridEditStyle : UITypeEditor
    {
        public UITypeEditorEditStyle UITypeEditorEditStyle { get; set; }

        public abstract string GetValue();

        public abstract void SetValue(object value);

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string text = TextDialog.Edit(GetValue(), value is string[] lines ? string.Join(Environment.NewLine, lines) : value?.ToString());
            var descriptor = context?.PropertyDescriptor;
            if (text == null || descriptor == null) return value;
            SetValue(text);
            // SetValue writes the object itself; the old value is put back so that the grid sets
            // the new one and raises its change event.
            object edited = descriptor.GetValue(context.Instance);
            descriptor.SetValue(context.Instance, value);
            return edited;
        }
    }

    internal static class TextDialog
    {
        /// <summary>
        /// The edited text, or null when the dialog is cancelled.
        /// </summary>
        public static string Edit(string title, string text)
        {
            using (var form = new Form { Text = title, Width = 480, Height = 360, StartPosition = FormStartPosition.CenterParent })
            {
                var box = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = text?.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) };
                var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(box);
                form.Controls.Add(ok);
                form.AcceptButton = null;
                return form.ShowDialog() == DialogResult.OK ? box.Text.Replace(Environment.NewLine, "\r\n") : null;
            }
        }
    }
}

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
    }
}
