using Sunny.UI;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Obsalin
{
    partial class FrmEncuentra24HondurasSetting
    {
        private void InitializeComponent()
        {
            this.components = new Container();
            this.Tab1 = new UITabControl { Name = nameof(Tab1), Dock = DockStyle.Fill };
            this.TabOptions = new TabPage { Name = nameof(TabOptions) };
            this.TabFilters = new TabPage { Name = nameof(TabFilters) };
            this.Tab1.TabPages.AddRange(new[] { this.TabOptions, this.TabFilters });

            var page = this.TabOptions;
            this.LblPhoneFormat = Add(page, new UILabel { Text = "Phone format" }, nameof(LblPhoneFormat), 10, 12, 140);
            this.PhoneFormat = Add(page, new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, nameof(PhoneFormat), 160, 10, 220);
            this.PhoneFormat.Items.AddRange(new object[]
            {
                "Honduras (+504)", "Guatemala (+502)", "El Salvador (+503)", "Nicaragua (+505)", "Costa Rica (+506)", "Panama (+507)",
            });
            this.LblFilterPhoneInitial = Add(page, new UILabel { Text = "Phone initials" }, nameof(LblFilterPhoneInitial), 10, 42, 140);
            this.FilterPhoneInitial = Add(page, new UITextBox(), nameof(FilterPhoneInitial), 160, 40, 220);
            this.FilterPhoneInitialInfo = Add(page, new UILabel(), nameof(FilterPhoneInitialInfo), 160, 66, 420);
            this.LblOptions = Add(page, new UILabel(), nameof(LblOptions), 10, 94, 140);
            this.IsSaveOnlyHasPhone = Add(page, new UICheckBox(), nameof(IsSaveOnlyHasPhone), 160, 92, 300);
            this.LblLogin = Add(page, new UILabel(), nameof(LblLogin), 10, 124, 140);
            this.LblUsername = Add(page, new UILabel(), nameof(LblUsername), 10, 152, 140);
            this.Username = Add(page, new UITextBox(), nameof(Username), 160, 150, 220);
            this.LblPassword = Add(page, new UILabel(), nameof(LblPassword), 10, 182, 140);
            this.Password = Add(page, new UITextBox { PasswordChar = '*' }, nameof(Password), 160, 180, 220);
            this.LblInterval = Add(page, new UILabel(), nameof(LblInterval), 10, 214, 140);
            this.LblIntervalList = Add(page, new UILabel(), nameof(LblIntervalList), 10, 242, 140);
            this.IntervalListMin = Add(page, new UITextBox(), nameof(IntervalListMin), 160, 240, 60);
            this.uiLabel11 = Add(page, new UILabel { Text = "-" }, nameof(uiLabel11), 226, 242, 14);
            this.IntervalListMax = Add(page, new UITextBox(), nameof(IntervalListMax), 244, 240, 60);
            this.LblSecond1 = Add(page, new UILabel(), nameof(LblSecond1), 310, 242, 100);
            this.LblIntervalNextPage = Add(page, new UILabel(), nameof(LblIntervalNextPage), 10, 272, 140);
            this.IntervalNextPageMin = Add(page, new UITextBox(), nameof(IntervalNextPageMin), 160, 270, 60);
            this.uiLabel7 = Add(page, new UILabel { Text = "-" }, nameof(uiLabel7), 226, 272, 14);
            this.IntervalNextPageMax = Add(page, new UITextBox(), nameof(IntervalNextPageMax), 244, 270, 60);
            this.LblSecond2 = Add(page, new UILabel(), nameof(LblSecond2), 310, 272, 100);
            this.LblIntervalDetail = Add(page, new UILabel(), nameof(LblIntervalDetail), 10, 302, 140);
            this.IntervalDetailMin = Add(page, new UITextBox(), nameof(IntervalDetailMin), 160, 300, 60);
            this.uiLabel1 = Add(page, new UILabel { Text = "-" }, nameof(uiLabel1), 226, 302, 14);
            this.IntervalDetailMax = Add(page, new UITextBox(), nameof(IntervalDetailMax), 244, 300, 60);
            this.LblSecond3 = Add(page, new UILabel(), nameof(LblSecond3), 310, 302, 100);
            this.BtnReset = Add(page, new UISymbolButton(), nameof(BtnReset), 160, 336, 160);

            this.LblFilterUrls = new UILabel { Name = nameof(LblFilterUrls), Dock = DockStyle.Top, Height = 24 };
            this.FilterUrls = new UITextBox { Name = nameof(FilterUrls), Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
            this.TabFilters.Controls.AddRange(new Control[] { this.FilterUrls, this.LblFilterUrls });

            this.PhoneFormat.SelectedIndexChanged += this.PhoneFormat_SelectedIndexChanged;
            this.FilterPhoneInitial.TextChanged += this.FilterPhoneInitial_TextChanged;
            this.IsSaveOnlyHasPhone.CheckedChanged += this.IsSaveOnlyHasPhone_CheckedChanged;
            this.BtnReset.Click += this.BtnReset_Click;
            this.btnOK.Click += this.btnOK_Click;
            this.Load += this.FrmEncuentra24HondurasSetting_Load;

            this.ClientSize = new Size(600, 440);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.Tab1);
            this.Tab1.BringToFront();
        }

        private static T Add<T>(Control parent, T control, string name, int x, int y, int width) where T : Control
        {
            control.Name = name;
            control.SetBounds(x, y, width, 24);
            parent.Controls.Add(control);
            return control;
        }
    }
}
