using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin.Block.Module;

public static class WebView2Helper
{
    /// <summary>The first element at the XPath, or null when there is none or the query fails.</summary>
    /// <param name="logError">Writes a failed query to the debug log.</param>
    public static async Task<HtmlElement> FindElementSafe(DevToolsContext driver, string xpath, bool logError)
    {
        try
        {
            return (await driver.XPathAsync(xpath)).FirstOrDefault();
        }
        catch (Exception ex)
        {
            if (logError)
            {
                App.Debug("WebView2Helper.FindElementSafe: " + xpath + ", message=" + ex.Message, "Error");
            }
            return null;
        }
    }

    /// <summary>FindElementSafe tried again until the element is found or the time is out.</summary>
    public static async Task<HtmlElement> WaitElementSafe(DevToolsContext driver, string xpath, bool logError, int timeoutMs)
    {
        var watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < timeoutMs)
        {
            var element = await FindElementSafe(driver, xpath, false);
            if (element != null)
            {
                return element;
            }
            await Task.Delay(100);
        }
        return await FindElementSafe(driver, xpath, logError);
    }
}
