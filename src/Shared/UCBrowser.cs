/*
 * A user control around a WebView2 browser. It navigates and waits for the page to load, and it
 * blocks requests that match a replaceable set of URL filters. The constructor subscribes to
 * resource requests once. Only the filters then decide which requests reach the handler, which
 * answers each with an empty 403 response.
 */
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin.Shared;

public class UCBrowser : UserControl
{
    private string[] filterUrls = new string[0];

    public UCBrowser()
    {
        Controls.Add(WebView);
        WebView.CoreWebView2.WebResourceRequested += CoreWebView2_WebResourceRequested;
    }

    public Microsoft.Web.WebView2.WinForms.WebView2 WebView { get; } = new Microsoft.Web.WebView2.WinForms.WebView2 { Dock = DockStyle.Fill };

    /// <summary>Navigates, and completes when the page has loaded or the time is out.</summary>
    public Task NavigateAndWaitAsync(string url, int timeoutMs)
    {
        var loaded = new TaskCompletionSource<bool>();
        EventHandler<CoreWebView2NavigationCompletedEventArgs> handler = null;
        handler = (s, e) =>
        {
            WebView.CoreWebView2.NavigationCompleted -= handler;
            loaded.TrySetResult(true);
        };
        WebView.CoreWebView2.NavigationCompleted += handler;
        WebView.CoreWebView2.Navigate(url);
        // Completes with whichever finishes first, the load or the delay. After a timeout the
        // handler stays subscribed and removes itself on the next completed navigation.
        // TrySetResult makes that late call harmless.
        return Task.WhenAny(loaded.Task, Task.Delay(timeoutMs));
    }

    /// <summary>Replaces the URL filters; a request that matches one is answered as blocked.</summary>
    public void InitFilterUrl(string[] filters, CoreWebView2WebResourceContext context)
    {
        // The old filters are removed with the given context before the new ones are added, so
        // repeated calls replace the set instead of adding to it.
        foreach (var filter in filterUrls)
        {
            WebView.CoreWebView2.RemoveWebResourceRequestedFilter(filter, context);
        }
        filterUrls = filters;
        foreach (var filter in filterUrls)
        {
            WebView.CoreWebView2.AddWebResourceRequestedFilter(filter, context);
        }
    }

    private void CoreWebView2_WebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
    {
        e.Response = WebView.CoreWebView2.Environment.CreateWebResourceResponse(null, 403, "Blocked", "");
    }
}
