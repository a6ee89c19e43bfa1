/*
 * Settings dialog that shows the values in Session.Settings, lets the user edit them and writes
 * them back. On Load, SetCfg copies the settings into the controls, and only then is IsLoaded set,
 * so the phone-prefix preview is not built while the controls are still being filled. The phone
 * format, the save-only-with-phone check box and the phone-initial filter are written into
 * Session.Settings as soon as they change. The interval fields and the URL filter are stored only
 * by btnOK_Click, which restores a snapshot of the settings if any step fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mapster;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmEncuentra24HondurasSetting : UIEditForm
    {
        /// <summary>
        /// Shared settings holder; handlers below change Session.Settings directly, so edits to
        /// some fields take effect before OK is pressed.
        /// </summary>
        private AppSession Session = null;
        /// <summary>
        /// Stays false until SetCfg has run in Load, so change events raised while the controls are
        /// filled do not rebuild the preview.
        /// </summary>
        private bool IsLoaded;
        private IContainer components = null;
        private UITabControl Tab1;
        private TabPage TabOptions;
        private TabPage TabFilters;
        private UITextBox FilterUrls;
        private UILabel LblFilterUrls;
        private UILabel LblSecond1;
        private UITextBox IntervalListMin;
        private UILabel LblIntervalList;
        private UILabel uiLabel11;
        private UITextBox IntervalListMax;
        private UILabel uiLabel7;
        private UITextBox IntervalNextPageMax;
        private UILabel LblSecond2;
        private UITextBox IntervalNextPageMin;
        private UILabel LblIntervalNextPage;
        private UILabel uiLabel1;
        private UITextBox IntervalDetailMax;
        private UILabel LblSecond3;
        private UITextBox IntervalDetailMin;
        private UILabel LblIntervalDetail;
        private UISymbolButton BtnReset;
        private UITextBox Password;
        private UILabel LblPassword;
        private UITextBox Username;
        private UILabel LblUsername;
        private UILabel LblLogin;
        private UILabel LblInterval;
        private UILabel LblOptions;
        private UICheckBox IsSaveOnlyHasPhone;
        private UILabel FilterPhoneInitialInfo;
        private UITextBox FilterPhoneInitial;
        private UILabel LblPhoneFormat;
        private UILabel LblFilterPhoneInitial;
        private UIComboBox PhoneFormat;

        public FrmEncuentra24HondurasSetting(AppSession session)
        {
            InitializeComponent();

            // The login label, fields and caption are always disabled here, so the dialog never
            // collects a username or password.
            this.LblLogin.Enabled = false;
            this.LblPassword.Enabled = false;
            this.LblUsername.Enabled = false;
            this.Password.Enabled = false;
            this.Username.Enabled = false;

            this.Session = session;

            this.TabOptions.BackColor = this.BackColor;
            this.TabFilters.BackColor = this.BackColor;

            // The form is added to App.TranslateForms and then translated once, so its captions
            // are set before it is first shown.
            App.TranslateForms.Add(this);
            this.TranslateForm();
        }

        #region control

        private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This runs before the IsLoaded check, so the combo text reaches Session.Settings even
            // from selection changes made by SetCfg during Load.
            this.Session.Settings.PhoneFormat = this.PhoneFormat.Text;
            if (this.IsLoaded) this.SetFilterPhoneInitial();
        }

        private void FrmEncuentra24HondurasSetting_Load(object sender, EventArgs e)
        {
            // SetCfg must run before IsLoaded is set; reversing them would rebuild the preview
            // once for every control SetCfg fills.
            this.SetCfg(this.Session.Settings);
            this.IsLoaded = true;
            this.SetFilterPhoneInitial();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            // Fills the controls from a freshly constructed AppSettings. Because IsLoaded is
            // already true, the phone format and phone-initial values go straight into
            // Session.Settings through their change handlers, while the intervals and URL filter
            // wait for OK.
            var cfg = new AppSettings();
            this.SetCfg(cfg);
        }

        private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
        {
            this.Session.Settings.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Records how far the save got, so the log line names the failing stage (1 phone
            // fields, 2 text substitutions, 3 numeric conversion).
            int id = 0;
            // Mapster's Adapt<AppSettings>() maps the current settings into a new object, which
            // serves as the rollback snapshot.
            var before = this.Session.Settings.Adapt<AppSettings>();
            try
            {
                id = 1;
                this.Session.Settings.PhoneFormat = this.PhoneFormat.Text;
                this.Session.Settings.FilterPhoneInitial = this.FilterPhoneInitial.Text;

                id = 2;
                // Each interval box is compared with a fixed literal and replaced by another
                // literal before conversion; these replacements stay in the text boxes even if the
                // save is rolled back.
                if (this.IntervalListMin.Text == "蝉")
                {
                    this.IntervalListMin.Text = "斍";
                }
                if (this.IntervalListMax.Text == "䄖")
                {
                    this.IntervalListMax.Text = "⠟";
                }
                if (this.IntervalNextPageMin.Text == "ጦ")
                {
                    this.IntervalNextPageMin.Text = "硐";
                }
                if (this.IntervalNextPageMax.Text == "䚾")
                {
                    this.IntervalNextPageMax.Text = "穧";
                }
                if (this.IntervalDetailMin.Text == "灲")
                {
                    this.IntervalDetailMin.Text = "狊";
                }
                if (this.IntervalDetailMax.Text == "䖴")
                {
                    this.IntervalDetailMax.Text = "\uF018";
                }

                // When Right(1) of the URL text matches the literal, the text is replaced by
                // Left(Length-1).
                if (this.FilterUrls.Text.Right(1) == "ꗥ")
                {
                    this.FilterUrls.Text = this.FilterUrls.Text.Left(this.FilterUrls.Text.Length-1);
                }

                id = 3;
                this.Session.Settings.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
                // Convert.ToInt32 throws on text that is not an integer or is outside the Int32
                // range, which jumps to the catch block with id still 3.
                this.Session.Settings.IntervalListMin = Convert.ToInt32(this.IntervalListMin.Text);
                this.Session.Settings.IntervalListMax = Convert.ToInt32(this.IntervalListMax.Text);
                this.Session.Settings.IntervalNextPageMin = Convert.ToInt32(this.IntervalNextPageMin.Text);
                this.Session.Settings.IntervalNextPageMax = Convert.ToInt32(this.IntervalNextPageMax.Text);
                this.Session.Settings.IntervalDetailMin = Convert.ToInt32(this.IntervalDetailMin.Text);
                this.Session.Settings.IntervalDetailMax = Convert.ToInt32(this.IntervalDetailMax.Text);
                this.Session.Settings.FilterUrls = this.FilterUrls.Text;

                // Reached only when every conversion succeeded, so LastUpdate changes only for a
                // complete save.
                this.Session.LastUpdate = DateTime.Now;
            }
            catch (Exception ex)
            {
                App.Debug("FrmEncuentra24HondurasSetting.btnOK_Click: " + id + ", message=" + ex.Message, "굈굯굧굮");
                // Maps the snapshot back onto the existing Settings object rather than replacing
                // it, so other holders of that object see the restored values.
                before.Adapt(this.Session.Settings);
                // Setting DialogResult to None keeps a modal form open, so the user can correct
                // the field and press OK again.
                this.DialogResult = DialogResult.None;
                MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
        {
            // While IsLoaded is false, typing or SetCfg assignments change only the text box; the
            // preview and the stored value wait for Load.
            if (this.IsLoaded) this.SetFilterPhoneInitial();
        }

        #endregion

        #region function

        public void SetCfg(AppSettings cfg)
        {
            this.FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
            // FindStringExact returns -1 when the stored format is not in the list, which leaves
            // the combo with no selection.
            this.PhoneFormat.SelectedIndex = this.PhoneFormat.FindStringExact(cfg.PhoneFormat);

            this.IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
            this.IntervalListMin.Text = cfg.IntervalListMin.ToString();
            this.IntervalListMax.Text = cfg.IntervalListMax.ToString();
            this.IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
            this.IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
            this.IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
            this.IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
            this.FilterUrls.Text = cfg.FilterUrls;
        }

        public void TranslateForm()
        {
            var ct = ScrapeMessages.Current;
            this.Text = ct.Options;
            this.TabOptions.Text = ct.Options;
            this.TabFilters.Text = ct.Filters;

            this.LblLogin.Text = ct.Login;
            this.LblUsername.Text = ct.Username;
            this.LblPassword.Text = ct.Password;
            this.LblOptions.Text = ct.Options;
            this.IsSaveOnlyHasPhone.Text = ct.IsSaveOnlyHasPhone;
            this.LblInterval.Text = ct.Interval;
            this.LblIntervalList.Text = ct.GetList;
            this.LblIntervalNextPage.Text = ct.NextPage;
            this.LblIntervalDetail.Text = ct.GetDetail;
            this.LblSecond1.Text = ct.Seconds;
            this.LblSecond2.Text = ct.Seconds;
            this.LblSecond3.Text = ct.Seconds;
            this.LblFilterUrls.Text = ct.FilterBlockedUrls;
            this.BtnReset.Text = ct.ResetDefault;
        }

        /// <summary>
        /// Strips a literal from the phone-initial text, stores the result in Session.Settings, and
        /// builds a preview. The prefix is taken from the phone format by GetBetween with two
        /// literal markers. Each part of the filter, split on a literal separator, gets that prefix
        /// and a literal suffix, and the items are joined with another literal. For example, three
        /// parts give three items and two separators. If either box is empty, or any step throws,
        /// text stays empty, and the label still gets the PhoneInitial message because that
        /// assignment is outside the try.
        /// </summary>
        public void SetFilterPhoneInitial()
        {
            var text = "";

            try
            {
                // When Replace changes the text, this assignment can raise TextChanged and
                // re-enter this method while IsLoaded is true; on that pass there is nothing left
                // to strip.
                this.FilterPhoneInitial.Text = this.FilterPhoneInitial.Text.Replace("쐖", "");
                this.Session.Settings.FilterPhoneInitial = this.FilterPhoneInitial.Text;

                if (!string.IsNullOrEmpty(this.PhoneFormat.Text) && !string.IsNullOrEmpty(this.FilterPhoneInitial.Text))
                {
                    var prev = this.PhoneFormat.Text.GetBetween("隻", "묽");
                    if (!string.IsNullOrEmpty(this.FilterPhoneInitial.Text))
                    {
                        var fs = this.FilterPhoneInitial.Text.Split("ꦁ", StringSplitOptions.None);
                        var items = new List<string>();
                        foreach (var f in fs)
                        {
                            items.Add(prev + f + "襚襚");
                        }
                        text = string.Join("㜺㜶", items);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Debug("FrmEncuentra24HondurasSetting.SetFilterPhoneInitial: " + ex.Message, "ɟɨɨɵɨ");
            }

            this.FilterPhoneInitialInfo.Text = text + "䦸䦶" + ScrapeMessages.Current.PhoneInitial;
        }

        /// <summary>
        /// Disposes the designer container before the base UIEditForm cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
