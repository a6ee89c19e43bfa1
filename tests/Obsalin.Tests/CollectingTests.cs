using System.Windows.Forms;
using Xunit;

namespace Obsalin.Tests;

public class CollectingTests : FormDriver
{
    [Fact]
    public void StartCollectsTargetsOverBothListingPagesAndHandsThemToTheDetailStage()
    {
        SaveSession(s => { });
        OpenTool();
        Start(3);
        Until(() => Logged("Step 6 failed"));

        var lines = LogLines();
        Assert.Contains("Stub 1: 2/3", lines[lines.Length - 1]);
        Assert.Contains("Stub 2: 3/3", lines[lines.Length - 2]);
        // Ads 1 and 2 have no seller link: each is logged and skipped, and the run goes on to ad 3,
        // whose seller link meets the code's own step-6 script and ends the run with its error.
        Assert.Contains("Get detail 1/3: Anuncio 1", lines[lines.Length - 3]);
        Assert.Contains("Get detail 2/3: Anuncio 2", lines[lines.Length - 5]);
        Assert.Contains("Get detail 3/3: Anuncio 3", lines[1]);
        Assert.Contains("Step 6 failed", lines[0]);
        // The error ends the run as Stop would: idle, with the session saved as no longer processing.
        Assert.Equal("Start", Find<Button>(Tool, "BtnProses").Text);
        Assert.False(SavedSession().IsProcessing);
        Assert.Equal("Encuentra24 Honduras - Open category - Encuentra24 Honduras", Find<Label>(Menu, "LblAction").Text);
    }

    [Fact]
    public void StopReturnsToIdleWithTheSessionSaved()
    {
        SaveSession(s => s.Settings.IntervalDetailMin = s.Settings.IntervalDetailMax = 30);
        OpenTool();
        Start(3);
        Until(() => Find<Label>(Tool, "Waiting").Text == "30 seconds");

        Find<Button>(Tool, "BtnProses").PerformClick();

        Assert.Equal("Start", Find<Button>(Tool, "BtnProses").Text);
        Assert.True(Find<ComboBox>(Tool, "Category").Enabled);
        Assert.False(Find<Label>(Tool, "Waiting").Visible);
        var saved = SavedSession();
        Assert.False(saved.IsProcessing);
        Assert.Equal(FrmEncuentra24Honduras.DetailStageMarker(), saved.LastProcess);
        Assert.Equal(new[] { "Anuncio 2", "Anuncio 3" }, saved.Targets.ConvertAll(t => t.Name));
    }

    [Fact]
    public void ANewWindowResumesASessionSavedInTheDetailStage()
    {
        SaveSession(s =>
        {
            s.LastProcess = FrmEncuentra24Honduras.DetailStageMarker();
            s.Targets.Add(new LeadTarget { Name = "Anuncio 2", Url = Encuentra24HondurasConfig.Current.Categories["Stub"].Replace("list1", "ad2") });
        });
        OpenTool();

        Assert.Equal("Stop", Find<Button>(Tool, "BtnProses").Text);
        Until(() => Logged("Get detail 1/1: Anuncio 2"));
    }

    [Fact]
    public void AFilterUrlFromTheSettingsBlocksItsPage()
    {
        SaveSession(s => s.Settings.FilterUrls = "*ad3.html");
        OpenTool();
        Start(3);
        Until(() => Logged("Get detail 3/3") && Find<Button>(Tool, "BtnProses").Text == "Start");

        // Blocked, ad 3 has no seller link to fail on: the run goes through to its end.
        Assert.False(Logged("Step 6 failed"));
    }

    [Fact]
    public void TheWaitingLabelCountsDownAndHides()
    {
        SaveSession(s => s.Settings.IntervalListMin = s.Settings.IntervalListMax = 2);
        OpenTool();
        var waiting = Find<Label>(Tool, "Waiting");
        Start(1);

        Until(() => waiting.Visible);
        Assert.Equal("2 seconds", waiting.Text);
        Until(() => waiting.Text == "1 seconds");
        Until(() => !waiting.Visible);
    }
}
