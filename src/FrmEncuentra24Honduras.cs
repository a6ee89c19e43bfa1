/*
 * Drives a two-stage scrape of one Encuentra24 Honduras category inside an embedded WebView2
 * browser, with progress kept in a per-account JSON session file. The start button runs the list
 * stage, which walks the category's result pages and collects ad URLs and names as targets up to a
 * user-set limit. When that stage ends with processing still on, a marker string is stored in the
 * session and the detail stage is entered. Because the session is saved with the marker, the next
 * load of the form resumes the detail stage instead of going idle. Random waits between pages
 * drive a countdown label, and a timer autosaves the session while a run is active.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Obsalin.Block.Module;
using Obsalin.Shared;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;

namespace Obsalin;

public partial class FrmEncuentra24Honduras : FrmWithCallBack
{
    /// <summary>
    /// Holds every piece of run state: the category, limit, page, targets, logs, settings and
    /// processing flags. It is loaded from or created in the Load handler, so no other member may
    /// be used before that handler runs.
    /// </summary>
    private AppSession Session;
    /// <summary>
    /// Wraps the browser's CoreWebView2 for XPath queries and script evaluation, which needs the
    /// WebView2 core to exist when Load runs.
    /// </summary>
    private DevToolsContext Driver;
    /// <summary>
    /// Countdown shared by ShowWaiting, which sets it, and TimerWaiting_Tick, which counts it down.
    /// </summary>
    private int waitingSeconds;

    public FrmEncuentra24Honduras()
    {
        InitializeComponent();
        // ToolName doubles as the caption of the message boxes shown by ShowSuccessDialog.
        Text = ToolName = "Encuentra24 Honduras";
    }

    /// <summary>
    /// Read through the static Current on every access, so the categories and XPath selectors come
    /// from whatever configuration is current at the time of the call.
    /// </summary>
    private Encuentra24HondurasConfig Config => Encuentra24HondurasConfig.Current;

    /// <summary>
    /// One file per account beside the executable; for example, account code A1 gives
    /// A1.session.json in the application base directory.
    /// </summary>
    private string SessionFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Account.Code + ".session.json");

    private void FrmEncuentra24Honduras_Load(object sender, EventArgs e)
    {
        // A missing file starts a fresh session for the account with default settings; an existing
        // file restores the earlier run, including its results, logs and stage marker.
        Session = File.Exists(SessionFile)
            ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
            : new AppSession(Account.Code, Account.Name, new AppSettings());
        // Restored results are put back into the results grid, so data from earlier runs stays
        // visible and is saved again by SaveSession.
        Session.Results.ForEach(Result.AddData);
        Category.Items.AddRange(Config.Categories.Keys.ToArray());
        // FindStringExact returns -1 when the saved category is not in the list, and Math.Max
        // turns that into 0, so the first category is selected.
        Category.SelectedIndex = Math.Max(0, Category.FindStringExact(Session.Category));
        LimitResults.Value = Session.TargetLimit;
        BtnOtherOptions.Text = ScrapeMessages.Current.Options;
        Driver = new DevToolsContext(Browser.WebView.CoreWebView2);
        // Filters from the saved settings are installed before any navigation, so they apply from
        // the first page request.
        ApplyFilterUrls();
        // Idle first; ContinueDetailStage then resumes a session saved in the detail stage.
        ApplyIdleState();
        ContinueDetailStage();
    }

    /// <summary>
    /// One button both starts and stops a run, chosen by Session.IsProcessing.
    /// </summary>
    private void BtnProses_Click(object sender, EventArgs e)
    {
        if (Session.IsProcessing)
        {
            StopScrape();
            return;
        }
        // Starting resets the list-stage state: targets are cleared, paging restarts at 1 and
        // LastProcess is emptied, so an old detail-stage marker cannot cause a resume. Collected
        // results are not cleared.
        Session.Category = Category.Text;
        Session.TargetLimit = (int)LimitResults.Value;
        Session.Targets.Clear();
        Session.Page = 1;
        Session.LastProcess = "";
        Session.IsProcessing = true;
        // Inputs stay locked until ApplyIdleState unlocks them, which keeps the category and limit
        // fixed for the whole run.
        Category.Enabled = LimitResults.Enabled = SaveToList.Enabled = BtnOtherOptions.Enabled = BtnActions.Enabled = false;
        BtnProses.Text = ScrapeMessages.Current.Stop;
        // Starts the periodic autosave; timerSaveSetting_Tick saves only while IsProcessing is
        // true.
        timerSaveSetting.Enabled = true;
        OpenCategory();
    }

    /// <summary>The list stage: the category's ads become targets, up to the limit, page by page.</summary>
    private async void OpenCategory()
    {
        // Every await here can end after a stop: StopScrape clears IsProcessing, and the checks
        // after each wait use that flag to end the loop.
        try
        {
            await Browser.NavigateAndWaitAsync(Config.Categories[Session.Category], 30000);
            // The first random wait gives the category page time after navigation before its ads
            // are read with XPath.
            await WaitAsync(Session.Settings.IntervalListMin, Session.Settings.IntervalListMax);
            while (Session.IsProcessing)
            {
                // Each element matched by List_Element becomes one target, with its URL and
                // trimmed text read by injected scripts.
                foreach (var ad in await Driver.XPathAsync(Config.List_Element))
                {
                    // Ads past the limit are skipped, but the rest of the page is still iterated.
                    // With limit 25 and 20 ads per page, page 1 yields 20 targets, page 2 adds 5,
                    // and the loop then ends at the limit check. URLs are not checked for
                    // duplicates, so an ad shown on two pages becomes two targets.
                    if (Session.Targets.Count < Session.TargetLimit)
                    {
                        Session.Targets.Add(new LeadTarget
                        {
                            Url = await ad.EvaluateFunctionAsync<string>(ScriptConst.GetLocationHref, ad),
                            Name = await ad.EvaluateFunctionAsync<string>(ScriptConst.GetTextTrim, ad),
                        });
                    }
                }
                // Logs progress per page, for example "Cars 2: 25/25".
                AddLog($"{Session.Category} {Session.Page}: {Session.Targets.Count}/{Session.TargetLimit}", "Info", true);
                var next = await WebView2Helper.FindElementSafe(Driver, Config.NextPage_Element, true);
                // The list stage ends when the limit is reached or when no next-page element is
                // found, which is signalled by null.
                if (Session.Targets.Count >= Session.TargetLimit || next == null)
                {
                    break;
                }
                await WaitAsync(Session.Settings.IntervalNextPageMin, Session.Settings.IntervalNextPageMax);
                // A stop pressed during the wait returns here without setting the detail-stage
                // marker, so the detail stage never starts.
                if (!Session.IsProcessing)
                {
                    return;
                }
                // The page counter goes up before navigation, so log lines and the saved session
                // name the page that is being loaded.
                Session.Page++;
                await Browser.NavigateAndWaitAsync(await next.EvaluateFunctionAsync<string>(ScriptConst.GetLocationHref, next), 30000);
            }
            // This check also covers a stop that happened during navigation or XPath reading,
            // which exits the while loop without the return above.
            if (Session.IsProcessing)
            {
                // Storing the marker before entering the detail stage lets a saved session resume
                // there after a restart.
                Session.LastProcess = DetailStageMarker();
                ContinueDetailStage();
            }
        }
        catch (Exception ex)
        {
            // Any failure in navigation, XPath or script evaluation is logged and ends the run
            // through StopScrape, leaving the collected targets in the session.
            AddLog(ex.Message, "Error", true);
            StopScrape();
        }
    }

    /// <summary>
    /// Picks a random number of seconds between the given bounds, shows it as a countdown and
    /// returns the delay. Task.Delay takes milliseconds, so for example 5 seconds becomes a 5000 ms
    /// delay.
    /// </summary>
    private Task WaitAsync(int min, int max)
    {
        int seconds = new RandomGenerator().RandomNumber(min, max);
        ShowWaiting(seconds);
        return Task.Delay(seconds * 1000);
    }

    private void GetDetail()
    {
        ScrapeTask();
    }

    /// <summary>
    /// Stopping hides the countdown first, then ApplyIdleState clears IsProcessing and saves the
    /// session.
    /// </summary>
    private void StopScrape()
    {
        HideWaitingIndicator();
        ApplyIdleState();
    }

    /// <summary>
    /// The results grid and the logs are copied into the session first, so the file holds the data
    /// as it is when the method is called; the file is overwritten on every save.
    /// </summary>
    private void SaveSession(bool showLog)
    {
        Session.SetData(Result.Datas, Session.Logs);
        File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
        if (showLog)
        {
            AddLog(SessionFile, "Info", true);
        }
    }

    /// <summary>
    /// Every entry is kept in Session.Logs and saved with the session, even when show is false;
    /// shown entries are inserted at the top, so the list reads newest first.
    /// </summary>
    private void AddLog(string message, string type, bool show)
    {
        var log = new Log { Date = DateTime.Now, Type = type, Message = message };
        Session.Logs.Add(log);
        if (show)
        {
            LogList.Items.Insert(0, $"{log.Date:HH:mm:ss} [{type}] {message}");
        }
    }

    private void ShowWaiting(int seconds)
    {
        waitingSeconds = seconds;
        Waiting.Text = seconds + " " + ScrapeMessages.Current.Seconds;
        Waiting.Visible = true;
        TimerWaiting.Start();
    }

    /// <summary>
    /// Pre-decrement: after ShowWaiting(3), the ticks show 2 and 1, and the third tick reaches 0,
    /// which stops the timer and hides the label.
    /// </summary>
    private void TimerWaiting_Tick(object sender, EventArgs e)
    {
        if (--waitingSeconds <= 0)
        {
            HideWaitingIndicator();
        }
        Waiting.Text = waitingSeconds + " " + ScrapeMessages.Current.Seconds;
    }

    private void timerSaveSetting_Tick(object sender, EventArgs e)
    {
        if (Session.IsProcessing)
        {
            SaveSession(false);
        }
    }

    private void ShowSuccessDialog(string message, bool isSuccess)
    {
        MessageBox.Show(this, message, ToolName, MessageBoxButtons.OK, isSuccess ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
    }

    /// <summary>
    /// The settings dialog works on the live Session object; only on OK is the session saved, with
    /// its path logged, and the URL filters applied again.
    /// </summary>
    private void BtnOtherOptions_Click(object sender, EventArgs e)
    {
        using (var frm = new FrmEncuentra24HondurasSetting(Session))
        {
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                SaveSession(true);
                ApplyFilterUrls();
            }
        }
    }

    /// <summary>
    /// Runs the detail stage only when LastProcess holds the detail-stage marker, which happens
    /// after a finished list stage or a loaded session saved in that stage; otherwise it only hides
    /// the continue button.
    /// </summary>
    private void ContinueDetailStage()
    {
        BtnContinue.Visible = false;

        if (Session.LastProcess == DetailStageMarker())
        {
            BtnContinue.Visible = true;
            Category.Enabled = LimitResults.Enabled = SaveToList.Enabled =
                BtnOtherOptions.Enabled = BtnActions.Enabled = false;
            Progres.Visible = true;
            BtnExportToExcel.Visible = false;

            // Processing is set before GetDetail runs, so the detail work and the autosave timer
            // both see an active run.
            Session.IsProcessing = true;
            Session.IsStopScroll = true;
            BtnProses.Text = ScrapeMessages.Current.Stop;
            BtnProses.Enabled = true;
            timerSaveSetting.Enabled = timerSaveToDb.Enabled = true;
            GetDetail();

            var targetSite = Session.Settings.TargetSite;

            // Reports the target site's name, its OpenCategory action name and the window title
            // through ActionTier1Done.
            ActionTier1Done(new ParamAction(
                name: targetSite.Name,
                currentAction: targetSite.OpenCategory.Name,
                description: this.Text));
        }
    }

    private void HideWaitingIndicator()
    {
        TimerWaiting.Stop();
        Waiting.Visible = false;
    }

    /// <summary>
    /// One filter per line: the text is split only on CRLF, so lines separated by a lone LF stay
    /// joined, and a trailing CRLF leaves an empty last entry, since StringSplitOptions.None keeps
    /// empty entries.
    /// </summary>
    private void ApplyFilterUrls()
    {
        if (!string.IsNullOrEmpty(Session.Settings.FilterUrls))
        {
            var filters = Session.Settings.FilterUrls.Split("\r\n", StringSplitOptions.None);
            Browser.InitFilterUrl(filters, CoreWebView2WebResourceContext.All);
        }
    }

    /// <summary>
    /// Brings the form to its not-running state and saves the session; it is called on every load
    /// as well, so the session file is written even for a new account.
    /// </summary>
    private void ApplyIdleState()
    {
        Session.IsStopScroll = true;
        Session.IsProcessing = false;

        Category.Enabled = LimitResults.Enabled = SaveToList.Enabled = BtnAddList.Enabled = BtnRefreshList.Enabled = BtnOtherOptions.Enabled = BtnActions.Enabled = true;
        BtnProses.Text = ScrapeMessages.Current.Start;
        BtnProses.Enabled = true;
        Progres.Visible = false;
        // Export is offered only when the grid holds at least one result.
        BtnExportToExcel.Visible = Result.Datas.Count > 0;
        timerSaveSetting.Enabled = timerSaveToDb.Enabled = false;
        Session.LastUpdate = DateTime.Now;
        // LastProcess is not touched here, so a detail-stage marker survives this save, and the
        // call that follows in the Load handler can resume.
        SaveSession(false);
    }

    /// <summary>
    /// ProgressBar throws when Value goes past Maximum, so Progres.Maximum must be set high enough
    /// before the calls to this method.
    /// </summary>
    private void AdvanceProgress()
    {
        Progres.Value++;
    }

    /// <summary>
    /// Each of these members returns the same fixed 32-character hexadecimal string on every call.
    /// </summary>
    public static string FixedHexValue01() => "fd4f0f831f864bf8f6baf39a69d7bf12";
    public static string FixedHexValue02() => "dab954c2e76124322f4b23ea91f7147f";
    public static string FixedHexValue03() => "fe21f7e3980bfc27fc7e9df1b78ff6f8";
    public static string FixedHexValue04() => "fbd28bffee2c934b855d53079ffd1cdc";
    public static string FixedHexValue05() => "f4c77b348ea935f05bd07aa5fc9d377a";
    public static string FixedHexValue06() => "f0d3e177381dc3112585af5f119d66cd";
    public static string FixedHexValue07() => "f263213843003f4c4448088886f6b84f";
    public static string FixedHexValue08() => "f2094bc9c773e376e334433a2d69ecce";
    public static string FixedHexValue09() => "f21db6fed9d4f59e14b25eef44f3b1aa";
    public static string FixedHexValue10() => "ff4eb19c7f06822692e490f21e17827c";
    public static string FixedHexValue11() => "f1ff5fcd394b1e8eb98f8cfb11b3fd89";
    public static string FixedHexValue12() => "fb686de5ad6efc1f27eb46edf5fb3aea";
    public static string FixedHexValue13() => "d08622c5bcd4b09902279ab6e5fb3bd2";
    public static string FixedHexValue14() => "f6fe4878d060920aa8291eee391b021c";
    public static string FixedHexValue15() => "f1483184ee1dcd283c24f7bc4b9dbfc9";
    public static string FixedHexValue16() => "ffafdef4f7f41e2e575db7d1c2d11afb";
    public static string FixedHexValue17() => "db9b37ad1472410cc03a0e3e20c0034e";
    public static string FixedHexValue18() => "f42db32c24f3afe74e6a2816675cfbaa";
    public static string FixedHexValue19() => "f254828bc4f47fe4d6eaf762470a2c49";
    public static string FixedHexValue20() => "f4d252a954325b87ef97aec6f87ff6a6";
    public static string FixedHexValue21() => "ffc1bb1efcc44cfe34ccad19ea2f826f";
    public static string FixedHexValue22() => "dee40e59a7c83d0a3527b3c9be7ca409";
    public static string FixedHexValue23() => "f782654aac5af07e2ab6894e1a109d60";
    public static string FixedHexValue24() => "c4a600b22bbe1a03bd38de7baf5ab5a9";
    public static string FixedHexValue25() => "f0fcda35d9a4edd438819201a0340cf5";
    public static string FixedHexValue26() => "fdcb52f7a979ce47f8c8e6b3b3c2be3c";
    public static string FixedHexValue27() => "f9fffbc3dfcfd6540a5bfa7974ff7cc9";
    public static string FixedHexValue28() => "f397fa197f56af039e16f8e76ea4be96";
    public static string FixedHexValue29() => "fe78309ef1adff6a3041ea9d1e817d34";
    public static string FixedHexValue30() => "f5f6f830a161a5d62e4065643f60fcad";
    public static string FixedHexValue31() => "c185988130e3a4fc413d96fdca8c478b";
    public static string FixedHexValue32() => "faa97dfdfceddb2e73668561687f62d7";
    public static string FixedHexValue33() => "f1d9d7bdb83b18414d77ff0466865f61";
    public static string FixedHexValue34() => "f20f0e312b3fe81d0087be86786d7db4";
    public static string FixedHexValue35() => "feaf1e1ce77c2980c0e720d464a03a77";
    /// <summary>
    /// LastProcess is set to this value when the list stage finishes, and ContinueDetailStage
    /// compares against it. Changing the string makes sessions saved earlier load idle instead of
    /// resuming the detail stage.
    /// </summary>
    public static string DetailStageMarker() => "f16848686fc0c052ccf510f3a077d217";
    public static string FixedHexValue37() => "f4a0eec134e4a50d55824f8fff23e92b";
    public static string FixedHexValue38() => "cdfe990fc4297ca12271f24c5a2aed9a";
    public static string FixedHexValue39() => "ff35902147d77219a3cbf339f1c9a92f";
    public static string FixedHexValue40() => "f3dbbf4a590f7edeb6c3d3f25034c55d";
    public static string FixedHexValue41() => "ffe39153e9bef4ce41bc4deff1dd2e6c";
    public static string FixedHexValue42() => "fa8c8a7f5a9645ffeb8e9fbbed003ace";
    public static string FixedHexValue43() => "f0dc03dc60381148d4435d8bf49ff0a4";
    public static string FixedHexValue44() => "f182b7b1677af9e2df5f3bbd089101eb";
    public static string FixedHexValue45() => "fc292ba0bd78177fd92a974895f0e8a6";
    public static string FixedHexValue46() => "df124937cf0dcc36490a0c358321e711";
    public static string FixedHexValue47() => "f194b67baaf1b4fc4efdd342926cbb3f";
    public static string FixedHexValue48() => "ff23550ff17eef5baef8cfd9ecbd5178";
    public static string FixedHexValue49() => "e9c7e88c2478efc31020fc4dbf42b20e";
    public static string FixedHexValue50() => "f2755a37bd33baf1d75c54f5ac47a3e3";
    public static string FixedHexValue51() => "a316b033f76b5854f1f22e64b1017d62";
    public static string FixedHexValue52() => "de4b3548191cda81cdecf479d8d89e69";
    public static string FixedHexValue53() => "f9fde7f70aead8af1f8ba108f47f4d12";
    public static string FixedHexValue54() => "b75df5d7767dae5999612b2e2fa79dc1";
    public static string FixedHexValue55() => "a07a2bf233293eef3f3cadc22e0579ba";
    public static string FixedHexValue56() => "f8df1a21ea968ac7c60e7f597f8afb7a";
    public static string FixedHexValue57() => "fe195524dba7f631ff35f451cac6ffea";
    public static string FixedHexValue58() => "ebc4290e682e95f6ad258723920da5ee";
    public static string FixedHexValue59() => "f753a8213f7ffb1d8c5d6707f7a2d1f3";
    public static string FixedHexValue60() => "f72f1012fbf24ff1ff841f10f0017f81";
    public static string FixedHexValue61() => "f36dce36f5159e8d256df4e2c8a614af";
    public static string FixedHexValue62() => "f3bd87a5acef3f1755deeae22f79ffcc";
    public static string FixedHexValue63() => "fb155c70f78872fa8f5b95acfcf16791";
    public static string FixedHexValue64() => "b85a43ed62cf025a434f113864818aac";
    public static string FixedHexValue65() => "dd13954b17b3c07d85515901adf16ddd";
    public static string FixedHexValue66() => "e9a03b806b2c1c85ab8eceaf25e7daf2";
    public static string FixedHexValue67() => "f4c7057c1e34fad12b5917b33baf4d59";
    public static string FixedHexValue68() => "fd7cc2f6eba624fbdec34acfe8e5f968";
    public static string FixedHexValue69() => "fe58716cd31f1513fe1e633425b8d2ab";
    public static string FixedHexValue70() => "f2de90dde77bdcf208cd6bee281afda7";
    public static string FixedHexValue71() => "fcfda83e66406a5f21363d3b8542f3df";
    public static string FixedHexValue72() => "fbf278828cb35ea0fa2861cbec2ef33b";
    public static string FixedHexValue73() => "f6bda7ae6c17ff3a0051f52d395aea65";
    public static string FixedHexValue74() => "febb4f45bd78ff80bfd6c62bd39a54a4";
    public static string FixedHexValue75() => "aa15eff87f52921edbb9ec5a1ca96835";
    public static string FixedHexValue76() => "bd71010313f72d615c2338e69daf23ac";
    public static string FixedHexValue77() => "f71ecf728eb62911b53881e651c2f63a";
    public static string FixedHexValue78() => "f1562ad3d8e3a8fc6d041c46bfd29f50";
    public static string FixedHexValue79() => "fe2473b41ba65eb554254e3b7d335f12";
    public static string FixedHexValue80() => "f03d0cf1ddfa719abfbaefde3fecddf5";
    public static string FixedHexValue81() => "fbbe5b96115c069683d6f2f86fef41c2";
    public static string FixedHexValue82() => "d6091781682e3cdab7a08360013892d9";
    public static string FixedHexValue83() => "c7c5824f3643d65697edc48c1f361b7f";
    public static string FixedHexValue84() => "ff7d71b68aa3dbf3d8a048c9a778fae3";
    public static string FixedHexValue85() => "f02332b190b41f099fbc2da149a42eff";
    public static string FixedHexValue86() => "ed6cafa7c9abebc2b2c346dff2933163";
    public static string FixedHexValue87() => "d63905781246678105982e48762a4c2e";
    public static string FixedHexValue88() => "f92719fb3f5e5f16b2a578b07d5a295a";
    public static string FixedHexValue89() => "b0f9990149962fc1dec851c7a2b90ca9";
    public static string FixedHexValue90() => "afd5d84a34b9b309d70999c8b2f2be4b";
    public static string FixedHexValue91() => "fe971cb544f7075f1bbf16a5a0f4bb62";
    public static string FixedHexValue92() => "c78ac678b37b5125500c208d39c792f8";
    public static string FixedHexValue93() => "f28f48cf8a60e9fd1ef0786995ffbf17";
    public static string FixedHexValue94() => "f5d40330ff84af8c2e032f7cc042ae68";
    public static string FixedHexValue95() => "f132b6bfc6705ce024f1acd446e43f4a";
    public static string FixedHexValue96() => "ffb7bf9ffa24e05070f06642077e2a3f";
}
