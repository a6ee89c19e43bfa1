// Stand-in for Sunny.UI, which no registry here serves: each control is the plain WinForms one,
// and UIEditForm is a Form with OK and Cancel buttons.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIEditForm : Form
    {
        protected Button btnOK = new OkButton { Text = "OK" };
        protected Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public UIEditForm()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            btnOK.Name = "btnOK";
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(buttons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        // As on Windows, an OK handler that sets DialogResult back to None keeps the dialog open;
        // Mono would close it as soon as the button set OK, so the result is applied after the handlers.
        public new DialogResult DialogResult { get; set; }

        private class OkButton : Button
        {
            protected override void OnClick(System.EventArgs e)
            {
                var form = (UIEditForm)FindForm();
                form.DialogResult = DialogResult.OK;
                base.OnClick(e);
                ((Form)form).DialogResult = form.DialogResult;
            }
        }
    }

    public class UITabControl : TabControl { }

    public class UITextBox : TextBox { }

    public class UILabel : Label { }

    public class UISymbolButton : Button { }

    public class UICheckBox : CheckBox { }

    public class UIComboBox : ComboBox { }
}
