// Stand-in for WebView2.DevTools.Dom, which no registry here serves: a context on a CoreWebView2 that
// queries the loaded page by XPath. An element's functions run in Jint, with each element argument
// as an object holding href and src (absolute) and innerText, so a broken script fails as in a browser.
using HtmlAgilityPack;
using Jint;
using Jint.Native;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WebView2.DevTools.Dom
{
    public class DevToolsContext
    {
        private readonly CoreWebView2 core;

        public DevToolsContext(CoreWebView2 core)
        {
            this.core = core;
        }

        public Task<HtmlElement[]> XPathAsync(string xpath)
        {
            var nodes = core.Document.DocumentNode.SelectNodes(xpath);
            return Task.FromResult(nodes?.Select(n => new HtmlElement(n, core.Source)).ToArray() ?? new HtmlElement[0]);
        }
    }

    public class HtmlElement
    {
        private readonly HtmlNode node;
        private readonly string pageUrl;

        internal HtmlElement(HtmlNode node, string pageUrl)
        {
            this.node = node;
            this.pageUrl = pageUrl;
        }

        public Task ScrollIntoViewIfNeededAsync() => Task.CompletedTask;

        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
        {
            var engine = new Engine();
            var function = engine.Evaluate("(" + script + ")");
            var result = engine.Invoke(function, args.Select(a => a is HtmlElement e ? e.ToScriptObject() : a).ToArray());
            return Task.FromResult(result.IsNull() || result.IsUndefined() ? default(T) : (T)Convert.ChangeType(result.ToObject(), typeof(T)));
        }

        private Dictionary<string, object> ToScriptObject()
        {
            return new Dictionary<string, object>
            {
                ["href"] = Absolute("href"),
                ["src"] = Absolute("src"),
                ["innerText"] = HtmlEntity.DeEntitize(node.InnerText),
            };
        }

        private string Absolute(string attribute)
        {
            var value = node.GetAttributeValue(attribute, null);
            return value == null ? null : new Uri(new Uri(pageUrl), HtmlEntity.DeEntitize(value)).AbsoluteUri;
        }
    }
}
