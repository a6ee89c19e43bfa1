// Stand-in for Microsoft's WebView2, which needs the Edge runtime: the control shows its address and the
// page's text, and CoreWebView2 loads a page over http or file with WebClient and parses it with
// HtmlAgilityPack. An address that matches a filter goes to WebResourceRequested first, and a
// handler's Response stands for the page.
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>
    /// Only All is defined here; WebView2's enum also has contexts for each kind of resource, such
    /// as Document and Image.
    /// </summary>
    public enum CoreWebView2WebResourceContext { All }

    public class CoreWebView2WebResourceRequest
    {
        public string Uri { get; internal set; }
    }

    public class CoreWebView2WebResourceResponse
    {
        internal Stream Content;
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; internal set; }
        public CoreWebView2WebResourceResponse Response { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs { }

    public class CoreWebView2Environment
    {
        /// <summary>
        /// Keeps only the content stream and drops the status code, reason phrase and headers,
        /// unlike WebView2, whose response carries them.
        /// </summary>
        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            return new CoreWebView2WebResourceResponse { Content = content };
        }
    }

    public class CoreWebView2
    {
        private readonly List<string> filters = new List<string>();

        public CoreWebView2Environment Environment { get; } = new CoreWebView2Environment();
        public string Source { get; private set; } = "about:blank";
        internal HtmlDocument Document { get; private set; } = new HtmlDocument();

        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext) => filters.Add(uri);

        public void RemoveWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext) => filters.Remove(uri);

        public async void Navigate(string uri)
        {
            Source = uri;
            var page = new HtmlDocument();
            try
            {
                var args = new CoreWebView2WebResourceRequestedEventArgs { Request = new CoreWebView2WebResourceRequest { Uri = uri } };
                if (filters.Exists(f => Regex.IsMatch(uri, "^" + Regex.Escape(f).Replace(@"\*", ".*") + "$")))
                {
                    WebResourceRequested?.Invoke(this, args);
                }
                if (args.Response != null)
                {
                    page.Load(args.Response.Content ?? Stream.Null);
                }
                else
                {
                    using (var client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        page.LoadHtml(await client.DownloadStringTaskAsync(new Uri(uri)));
                    }
                }
            }
            catch (Exception)
            {
                // As in a browser, a page that cannot be loaded leaves an empty document.
            }
            Document = page;
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    using System.Windows.Forms;

    public class WebView2 : Control
    {
        /// <summary>
        /// Here CoreWebView2 exists as soon as the control is created; in WebView2 it is null until
        /// EnsureCoreWebView2Async completes.
        /// </summary>
        public CoreWebView2 CoreWebView2 { get; } = new CoreWebView2();

        public WebView2()
        {
            CoreWebView2.NavigationCompleted += (s, e) => Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var text = Regex.Replace(HtmlEntity.DeEntitize(CoreWebView2.Document.DocumentNode.InnerText), @"\s+", " ");
            TextRenderer.DrawText(e.Graphics, CoreWebView2.Source + "\n\n" + text, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
