/*
 * Tests of the options dialog opened from the tool window. Clicking Options does not return while
 * the dialog is open, so WithOptionsDialog does its work from a Windows Forms timer, whose Tick
 * still runs in the dialog's loop. It reads and edits fields, clicks OK and, when OK is refused,
 * closes the dialog itself. A second timer closes the warning box that a refused OK shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests;

public class SettingsTests : FormDriver
{
    /// <summary>Clicks Options on the tool window and works the dialog while it is open.</summary>
    private void WithOptionsDialog(Action<Form> use)
    {
        // A Windows Forms timer ticks on the UI thread, so it can touch the dialog's controls.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.OfType<FrmEncuentra24HondurasSetting>().FirstOrDefault();
            if (dialog != null)
            {
                // Stopped first, so the dialog's work runs once even if use takes longer than a
                // tick.
                timer.Stop();
                use(dialog);
                Find<Button>(dialog, "btnOK").PerformClick();
                // DialogResult stays None when OK refuses the values; closing the dialog lets the
                // Options click return.
                if (dialog.DialogResult == DialogResult.None)
                {
                    dialog.Close();
                }
            }
        };
        // Started before the click, because the click blocks until the dialog closes.
        timer.Start();
        Find<Button>(Tool, "BtnOtherOptions").PerformClick();
    }

    [Fact]
    public void OptionsShowsTheSessionsSettingsAndOkSavesTheChanges()
    {
        SaveSession(s => s.Settings.FilterUrls = "*old.html");
        OpenTool();
        string shownMin = null, shownFilter = null, infoBefore = null, infoAfter = null;

        WithOptionsDialog(dialog =>
        {
            shownMin = Find<TextBox>(dialog, "IntervalListMin").Text;
            shownFilter = Find<TextBox>(dialog, "FilterUrls").Text;
            infoBefore = Find<Label>(dialog, "FilterPhoneInitialInfo").Text;
            // Choosing a phone format is expected to change the info label; the test checks only
            // that its text changed.
            Find<ComboBox>(dialog, "PhoneFormat").SelectedIndex = 0;
            infoAfter = Find<Label>(dialog, "FilterPhoneInitialInfo").Text;
            Find<TextBox>(dialog, "IntervalDetailMax").Text = "7";
            Find<TextBox>(dialog, "FilterUrls").Text = "*ad3.html\r\n*ad4.html";
        });

        Assert.Equal("0", shownMin);
        Assert.Equal("*old.html", shownFilter);
        Assert.NotEqual(infoBefore, infoAfter);
        var saved = SavedSession().Settings;
        Assert.Equal(7, saved.IntervalDetailMax);
        Assert.Equal("*ad3.html\r\n*ad4.html", saved.FilterUrls);
        // Index 0 of the format list is the Honduras entry.
        Assert.Equal("Honduras (+504)", saved.PhoneFormat);
    }

    [Fact]
    public void ResetPutsTheDefaultsBackAndANonNumberIsRefusedWithTheSettingsKept()
    {
        SaveSession(s => { });
        OpenTool();
        var debugLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "debug.log");
        // Deleted so the later read holds only lines written during this test.
        File.Delete(debugLog);
        string afterReset = null, shownAgain = null;
        var warned = false;
        // Closes the warning message box, found by its form type name, the first time it appears.
        var closer = new Timer { Interval = 50 };
        closer.Tick += (s, e) =>
        {
            var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (box != null)
            {
                closer.Stop();
                warned = true;
                box.Close();
            }
        };
        closer.Start();

        WithOptionsDialog(dialog =>
        {
            Find<Button>(dialog, "BtnReset").PerformClick();
            afterReset = Find<TextBox>(dialog, "IntervalListMax").Text;
            Find<TextBox>(dialog, "IntervalNextPageMin").Text = "two";
        });
        // Reopens the dialog to show what the refused OK left in the settings.
        WithOptionsDialog(dialog => shownAgain = Find<TextBox>(dialog, "IntervalListMax").Text);

        Assert.Equal("5", afterReset);
        Assert.Contains("btnOK_Click: 3", File.ReadAllText(debugLog));
        // OK kept the dialog open with a warning and took none of its values, though IntervalListMax comes first.
        Assert.True(warned);
        // "0" is the saved value, not the reset's "5", so the refused OK took neither the reset
        // nor the first field.
        Assert.Equal("0", shownAgain);
    }
}
