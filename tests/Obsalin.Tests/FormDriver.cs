/*
 * Test base that opens the program's windows and drives them through their controls, all on the
 * test thread. Each test saves a session file with SaveSession, then calls OpenTool, then works
 * the window with Start and Until. The constructor and the config it changes are shared by every
 * test, so the assembly attribute stops tests from running in parallel. Dispose stops a run that
 * is still going and closes every open form.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obsalin.Tests;

/// <summary>Opens the program's windows as a user would, on the stub site, and pumps their message loop.</summary>
public abstract class FormDriver : IDisposable
{
    /// <summary>
    /// The constructor deletes this file, so a test starts without a session unless it calls
    /// SaveSession.
    /// </summary>
    protected static readonly string SessionFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "encuentra24-honduras.session.json");
    protected FrmMenu Menu;
    protected FrmEncuentra24Honduras Tool;

    protected FormDriver()
    {
        // xUnit builds a new instance for each test, so this runs before every test; File.Delete
        // does not throw when the file is missing.
        File.Delete(SessionFile);
        // The category list becomes one entry, "Stub", a file URI to site/list1.html; tests build
        // ad URLs by replacing "list1" in it.
        Encuentra24HondurasConfig.Current.Categories = new Dictionary<string, string>
        {
            ["Stub"] = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site", "list1.html")).AbsoluteUri,
        };
    }

    /// <summary>A saved session with every interval at 0, changed by the test.</summary>
    protected static void SaveSession(Action<AppSession> change)
    {
        // Every interval is 0 so runs don't wait, unless the test's change sets one.
        var session = new AppSession("encuentra24-honduras", "Encuentra24 Honduras", new AppSettings
        {
            IntervalListMax = 0, IntervalNextPageMax = 0, IntervalDetailMax = 0,
            IntervalListMin = 0, IntervalNextPageMin = 0, IntervalDetailMin = 0,
        });
        // The change runs before serializing, so the test's edits reach the file.
        change(session);
        File.WriteAllText(SessionFile, JsonConvert.SerializeObject(session));
    }

    protected static AppSession SavedSession() => JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile));

    protected void OpenTool()
    {
        // Continuations posted to this context run on this thread when Until pumps messages.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        Menu = new FrmMenu();
        Menu.Show();
        Find<Button>(Menu, "BtnEncuentra24Honduras").PerformClick();
        // Last takes the most recently opened tool window.
        Tool = Application.OpenForms.OfType<FrmEncuentra24Honduras>().Last();
    }

    protected void Start(int limit)
    {
        Find<NumericUpDown>(Tool, "LimitResults").Value = limit;
        Find<Button>(Tool, "BtnProses").PerformClick();
    }

    /// <summary>
    /// The search covers nested controls; Single throws when no control or several controls match,
    /// so a renamed control fails the test.
    /// </summary>
    protected static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    protected string[] LogLines() => Find<ListBox>(Tool, "LogList").Items.Cast<string>().ToArray();

    protected bool Logged(string text) => LogLines().Any(l => l.Contains(text));

    /// <summary>
    /// Polls every 10 ms and fails after timeoutMs (20 s by default); DoEvents lets timers and
    /// posted work run between checks.
    /// </summary>
    protected static void Until(Func<bool> done, int timeoutMs = 20000)
    {
        var watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public void Dispose()
    {
        // The button reads the Stop text only while a run is going; clicking it ends the run
        // before the forms close.
        if (Tool != null && Find<Button>(Tool, "BtnProses").Text == ScrapeMessages.Current.Stop)
        {
            Find<Button>(Tool, "BtnProses").PerformClick();
        }
        // ToList copies the list first, because closing a form changes OpenForms during the loop.
        foreach (var form in Application.OpenForms.Cast<Form>().ToList())
        {
            form.Close();
        }
        Application.DoEvents();
    }
}
