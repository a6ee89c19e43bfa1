/*
 * Works through the pending targets one at a time, extracting each one's contact and location
 * details into a saved lead. It opens each target's detail page in the embedded browser and reads
 * the profile link, name, photo and phone numbers, then opens the linked profile page for rating,
 * coordinates, address and opening hours. Each finished or rejected target is removed from
 * Session.Targets, so a later run resumes with only what is left. Finished leads go into Result,
 * and the session is saved after each one. Session.IsProcessing is checked between pages so a stop
 * request ends the loop early, and when the whole list is done the scrape is stopped and a
 * completion message is shown.
 */
using Mapster;
using Newtonsoft.Json;
using Obsalin.Block.Module;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class FrmEncuentra24Honduras : FrmWithCallBack
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions; the outer
        /// catch is the only place failures are handled.
        /// </summary>
        private async void ScrapeTask()
        {
            // Holds the last stage reached, and the catch block puts it in the failure message so
            // an error points to the part of the loop that threw.
            int step = 0;
            // The detail-stage marker is set here and cleared only after the whole list completes,
            // so an interrupted run keeps it in the saved session.
            Session.LastProcess = DetailStageMarker();
            // Keeps the URL of the last target attempted, and the browser is sent back to it after
            // the loop; with an empty target list it stays an empty string.
            string targetLink = "";

            // Shared pause before moving on, used after skipped, duplicate and finished targets
            // alike, so page loads stay spaced out even when a page is rejected.
            async Task WaitDetailIntervalAsync()
            {
                step = 22;
                // The pause is a random whole number of seconds drawn between the two settings,
                // then multiplied by 1000 for Task.Delay; for example, a draw of 7 waits 7000 ms.
                int loopIntervalDetail = new RandomGenerator().RandomNumber(Session.Settings.IntervalDetailMin, Session.Settings.IntervalDetailMax);
                ShowWaiting(loopIntervalDetail);
                await Task.Delay(loopIntervalDetail * 1000);
            }

            try
            {
                step = 1;
                int index = 0;
                int total = Session.Targets.Count;
                // The bar's maximum is the full target count, but it only advances for saved
                // leads, so skipped targets leave it short of the end.
                Invoke(new Action(() =>
                {
                    Progres.Value = 0;
                    Progres.Maximum = total;
                }));
                step = 2;
                // The loop runs over a copy because RemoveAll changes Session.Targets inside the
                // loop, and enumerating the live list while it changes would throw.
                var targets = Session.Targets.ToList();
                foreach (var target in targets)
                {
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    step = 3;
                    // Mapster builds a new Lead from the target, so the fields filled below go on
                    // the lead and not on the queued entry.
                    var lead = target.Adapt<Lead>();
                    index++;
                    targetLink = lead.Url;
                    AddLog(string.Format(Config.NavigateToDetailPage, ScrapeMessages.Current.GetDetail, index, total, lead.Name), Module1.SERT("Ⓔ⒝⒕⒜", 1032201459), true);
                    // Waits up to 30 seconds for navigation, plus half a second more, before the
                    // page is queried.
                    await Browser.NavigateAndWaitAsync(lead.Url, 30000);
                    await Task.Delay(500);
                    // A second stop check runs because the navigation wait above can take a long
                    // time.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    step = 5;
                    // If this element is present, the page is treated as having no data: the
                    // target is logged, dropped from the queue, and the loop pauses and moves on.
                    var emptySearchNode = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("ၼၼ်ှဴဈဓူဿဲဠဠၮၴ်ှဲဴံၧၣၧၴဎ", 648548435), true);
                    if (emptySearchNode != null)
                    {
                        AddLog(string.Format(Module1.SERT("", 1664534435), step, lead.Url, ScrapeMessages.Current.DetailDataNotFound), Module1.SERT("ẔẢằậ", 1273634499), true);
                        // RemoveAll matches by URL, so every queued entry with the same URL is
                        // dropped, not just this one.
                        Session.Targets.RemoveAll(x => x.Url == lead.Url);
                        await WaitDetailIntervalAsync();
                        continue;
                    }
                    step = 6;
                    string userLink = "";
                    // A missing element and an empty result both leave userLink empty, and either
                    // case makes step 7 skip the target.
                    var userLinkNode = await WebView2Helper.FindElementSafe(Driver, Config.Username_Element, true);
                    if (userLinkNode != null)
                    {
                        userLink = await userLinkNode.EvaluateFunctionAsync<string>(Module1.SERT("", 496548245), userLinkNode);
                    }
                    step = 7;
                    if (string.IsNullOrEmpty(userLink))
                    {
                        AddLog(string.Format(Module1.SERT("", 1175348963), step, lead.Url, ScrapeMessages.Current.LinkToUserNotFound), Module1.SERT("嚫嚜嚜嚁嚜", 1551652590), true);
                        Session.Targets.RemoveAll(x => x.Url == lead.Url);
                        await WaitDetailIntervalAsync();
                        continue;
                    }
                    step = 8;
                    // ExtId is the text after the last separator in the profile link; a link
                    // ending in the separator yields an empty ExtId.
                    lead.ExtId = userLink.Split(Module1.SERT("鸅", 1282055722), StringSplitOptions.None).LastOrDefault();
                    // Checked against leads already in Result, so a second listing from the same
                    // profile is dropped without being added.
                    var duplicate = Result.Datas.Where(x => x.ExtId == lead.ExtId).FirstOrDefault();
                    if (duplicate != null)
                    {
                        AddLog(string.Format(Module1.SERT("⛽⛟⛎⛾⛟⛎⛛⛓⛖⚚⛉⛎⛟⛊⚚⛁⚊⛇⚚⚀⚚⛁⚋⛇⚚⚗⚚⛁⚈⛇", 1269573306), step, lead.Url, ScrapeMessages.Current.DuplicateData), Module1.SERT("泯泈泀泉", 333147302), true);
                        Session.Targets.RemoveAll(x => x.Url == lead.Url);
                        await WaitDetailIntervalAsync();
                        continue;
                    }
                    var nameNode = await WebView2Helper.FindElementSafe(Driver, Config.Name_Element, true);
                    if (nameNode != null)
                    {
                        // Text read from Config.Name_Element is stored in lead.Website, while
                        // lead.Name comes from the lookup at step 10.
                        lead.Website = await nameNode.EvaluateFunctionAsync<string>(Module1.SERT("ᯮ᮫᮶᮵᮫ᯮᮥᯣ\u1BF9ᯮᯭ", 674306955), nameNode);
                    }
                    step = 9;
                    var photoImg = await WebView2Helper.FindElementSafe(Driver, Config.Photo_Element, true);
                    if (photoImg != null)
                    {
                        lead.Photo = await photoImg.EvaluateFunctionAsync<string>(ScriptConst.GetImageSrc, photoImg);
                    }
                    step = 10;
                    var nameLink = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("☳☳♯♬♽♲♇♜♿♰♽♯♯☡☻♩♯♹♮☱♲♽♱♹☻♁", 2084709916), true);
                    if (nameLink != null)
                    {
                        // Overwrites the mapped name only when the element exists; otherwise the
                        // name copied from the target stays.
                        lead.Name = await nameLink.EvaluateFunctionAsync<string>(ScriptConst.GetTextHref, nameLink);
                    }
                    step = 11;
                    var phoneNode = await WebView2Helper.FindElementSafe(Driver, Config.Phone_Element, true);
                    if (phoneNode != null)
                    {
                        // The element is scrolled into view before its value is read.
                        await phoneNode.ScrollIntoViewIfNeededAsync();
                        string phone = await phoneNode.EvaluateFunctionAsync<string>(ScriptConst.GetLocationHref, phoneNode);
                        // Strips each listed string from the raw value before the prefix is
                        // handled.
                        phone = phone.ReplaceByEmpty(new[]
                        {
                            Module1.SERT("⟌", 51455969),
                            Module1.SERT("砷", 1526888476),
                            Module1.SERT("嘙", 1204639289),
                            Module1.SERT("᳡", 163847369),
                            Module1.SERT("䈀", 298271273),
                            Module1.SERT("㵆", 1538014568),
                            Module1.SERT("", 297640873)
                        });
                        // The prefix is the part of PhoneFormat between two markers, and a null
                        // result is turned into an empty pattern by the null-coalescing operator
                        // below.
                        string phonePrefix = StringHelper.GetBetween(Session.Settings.PhoneFormat, Module1.SERT("덤", 1523692367), Module1.SERT("ꮪ", 1458809731));
                        var phoneRegex = new Regex(Regex.Escape(phonePrefix ?? ""));
                        if (!string.IsNullOrEmpty(phone))
                        {
                            // The count of 1 replaces only the first match, so a later run of the
                            // same digits inside the number is kept.
                            lead.Phone = phoneRegex.Replace(phone, Module1.SERT("暺", 1626236554), 1);
                        }
                    }
                    step = 12;
                    var secondPhoneNode = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("ેેછઘઉઆળઋઇઆજઉઁઆછીનઋ\u0A84ઉછછૄ\u0ACFઋઍ\u0A84\u0A84ઘ\u0A80ઇઆઍૈઁઋઇઆૈઁઋઇઆૅઋઉ\u0A84\u0A84ૅઅઇઊઁ\u0A84ઍ\u0ACFુવ", 1934822120), true);
                    if (secondPhoneNode != null)
                    {
                        await secondPhoneNode.ScrollIntoViewIfNeededAsync();
                        string secondPhone = await secondPhoneNode.EvaluateFunctionAsync<string>(Module1.SERT("", 720998823), secondPhoneNode);
                        secondPhone = secondPhone.ReplaceByEmpty(new[]
                        {
                            Module1.SERT("蒟", 439780530),
                            Module1.SERT("\uFE6F", 494468676),
                            Module1.SERT("肿", 1046773919),
                            Module1.SERT("鬍", 916495141),
                            Module1.SERT("漢", 1523120750),
                            Module1.SERT("㣴", 1127102682),
                            Module1.SERT("", 1687166073)
                        });
                        string secondPhonePrefix = StringHelper.GetBetween(Session.Settings.PhoneFormat, Module1.SERT("繝", 1479900790), Module1.SERT("ࢁ", 863111336));
                        var secondPhoneRegex = new Regex(Regex.Escape(secondPhonePrefix ?? ""));
                        if (!string.IsNullOrEmpty(secondPhone))
                        {
                            secondPhone = secondPhoneRegex.Replace(secondPhone, Module1.SERT("\uE4D2", 98493666), 1);
                            if (!string.IsNullOrEmpty(secondPhone))
                            {
                                // Compares against lead.Phone while it is still unformatted,
                                // because the first phone is formatted only after this block, so
                                // both raw values are compared in the same form; a second number
                                // containing the first is discarded.
                                if (!secondPhone.Contains(lead.Phone))
                                {
                                    lead.Phone2 = StringHelper.FormatPhone(secondPhone, Session.Settings.PhoneFormat, Session.Settings.FilterPhoneInitial);
                                }
                            }
                        }
                    }
                    // The first phone is formatted only after the second-phone comparison, for the
                    // reason noted above.
                    if (!string.IsNullOrEmpty(lead.Phone))
                    {
                        lead.Phone = StringHelper.FormatPhone(lead.Phone, Session.Settings.PhoneFormat, Session.Settings.FilterPhoneInitial);
                    }
                    step = 13;
                    // The second half of the extraction runs on the profile page, waiting up to 30
                    // seconds for a known element before reading it.
                    await Browser.NavigateAndWaitAsync(userLink, 30000);
                    await WebView2Helper.WaitElementSafe(Driver, Module1.SERT("ﯯﯯﮤﮩ﮶ﮛﮣﮯﮮ﮴ﮡﮩﮮ﮳ﯨﮀﮣﮬﮡ﮳﮳ﯬﯧﮰ﮲ﮯﮦﮩﮬﮥﯭﮢﮯ﮸ﯧﯩﮝ", 776010688), true, 30000);
                    var starNode = await WebView2Helper.FindElementSafe(Driver, Config.Star_Element, true);
                    if (starNode != null)
                    {
                        lead.Rating = await starNode.EvaluateFunctionAsync<string>(Module1.SERT("", 892690814), starNode);
                    }
                    step = 14;
                    var mapNode = await WebView2Helper.FindElementSafe(Driver, Config.Map_Element, true);
                    if (mapNode != null)
                    {
                        string mapLink = await mapNode.EvaluateFunctionAsync<string>(ScriptConst.GetLocationHref, mapNode);
                        // Only the text between two markers is kept; it is then split on a
                        // separator, with the last part taken as longitude and the first as
                        // latitude. Without a separator, both get the whole string.
                        mapLink = StringHelper.GetBetween(mapLink, Module1.SERT("ㅪㄽㅱ", 1507340620), Module1.SERT("鎲鏮", 611554196));
                        lead.Longitude = mapLink.Split(Module1.SERT("玒", 1376023486), StringSplitOptions.None).LastOrDefault();
                        lead.Latitude = mapLink.Split(Module1.SERT("覟", 100108723), StringSplitOptions.None).FirstOrDefault();
                    }
                    step = 15;
                    var addressNode = await WebView2Helper.FindElementSafe(Driver, Config.Address_Element, true);
                    if (addressNode != null)
                    {
                        string address = await addressNode.EvaluateFunctionAsync<string>(ScriptConst.GetTextTrim, addressNode);
                        // The replacement runs before Trim, so any whitespace it leaves at either
                        // end is also removed.
                        address = address.Replace(Module1.SERT("\uEEB3", 1694297785), Module1.SERT("齲", 1592237906)).Trim();
                        lead.Address = address;
                    }
                    step = 16;
                    var openHoursNode = await WebView2Helper.FindElementSafe(Driver, Config.Scroll_Area_Element, true);
                    if (openHoursNode != null)
                    {
                        string openHours = await openHoursNode.EvaluateFunctionAsync<string>(Module1.SERT("⺔⻑⻌⻏⻑⺔⻟⺘⺟⺟⺔⺃⺥⺔⺉⺅", 1838427889), openHoursNode);
                        // Two character substitutions are applied and a fixed suffix is appended
                        // before the value is stored.
                        openHours = openHours.Replace(Module1.SERT("㸖", 567098911), Module1.SERT("ﹸ", 561970768)).Replace(Module1.SERT("\uEEA5", 116321967), Module1.SERT("喏", 1640125862));
                        openHours = openHours + Module1.SERT("䱧", 168447054);
                        lead.OpenHours = openHours;
                    }
                    step = 17;
                    // Fallback used only when the profile page had no map element: it opens the
                    // page at userLink plus Config.OpenTimeAfter to read coordinates there.
                    if (mapNode == null)
                    {
                        var locationLinkNode = await WebView2Helper.FindElementSafe(Driver, Module1.SERT("⼴⼴⽷⽲⼴⽺⽀⽸⽴⽵⽯⽺⽲⽵⽨⼳⽛⽳⽩⽾⽽⼷⼼⽯⽺⽹⼴⽶⽺⽫⼼⼲⽆", 587738907), true);
                        if (locationLinkNode != null)
                        {
                            step = 18;
                            await Browser.NavigateAndWaitAsync(userLink + Config.OpenTimeAfter, 30000);
                            await WebView2Helper.WaitElementSafe(Driver, Module1.SERT("᳠᳠ᲫᲦᲹᲔ\u1C8FᲦᲫᳲ᳨ᲢᲮᲿ᳨Გ", 1053039823), true, 30000);
                            var textNodeAddress = await WebView2Helper.FindElementSafe(Driver, "", true);
                            if (textNodeAddress != null)
                            {
                                string locationLink = await textNodeAddress.EvaluateFunctionAsync<string>(Module1.SERT("", 1293573494), textNodeAddress);
                                // The full link is stored in Location before it is cut down to the
                                // coordinate text.
                                lead.Location = locationLink;
                                locationLink = StringHelper.GetBetween(locationLink, Module1.SERT("൞\u0D0D\u0D0D൜", 412290401), Module1.SERT("檇櫛", 1055353505));
                                lead.Longitude = locationLink.Split(Module1.SERT("텙", 183947637), StringSplitOptions.None).LastOrDefault();
                                lead.Latitude = locationLink.Split(Module1.SERT("릓", 1088076223), StringSplitOptions.None).FirstOrDefault();
                            }
                        }
                    }
                    lead.Country = "";
                    lead.Category = Session.Category;
                    step = 19;
                    // The target leaves the queue before the lead is added and the session saved,
                    // so the saved session never lists a finished target as pending.
                    Session.Targets.RemoveAll(x => x.Url == lead.Url);
                    Result.AddData(lead);
                    Session.LastUpdate = DateTime.Now;
                    SaveSession(false);
                    ((dynamic)FrmMenu).UpdateAccount(Account, Result.Datas.Count.ToString());
                    step = 20;
                    Invoke(new Action(() => Progres.Value += 1));
                    step = 21;
                    if (Session.IsDebug)
                    {
                        // In debug mode the complete lead is logged as JSON.
                        AddLog(JsonConvert.SerializeObject(lead), Module1.SERT("ྋྫྷྤྭ", 203427778), true);
                    }
                    // Checked after saving, so a stop request skips the pause but never loses the
                    // lead just stored.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    await WaitDetailIntervalAsync();
                }
                // Reached only when the loop runs out; an early return on a stop request skips
                // this shutdown and leaves the marker set.
                step = 23;
                StopScrape();
                timerSaveSetting.Enabled = false;
                Session.LastProcess = "";
                Session.LastUpdate = DateTime.Now;
                SaveSession(false);
                step = 24;
                int waitTimeout = 10000;
                // Polls every 100 ms for at most 100 rounds, about ten seconds, until no lead has
                // Progres below 2; when time runs out, it carries on anyway.
                for (int waited = 0; waited < waitTimeout / 100; waited++)
                {
                    if (Result.Datas.Count(x => x.Progres < 2) == 0)
                    {
                        break;
                    }
                    await Task.Delay(100);
                }
                step = 25;
                // The browser goes back to the last target opened, which is an empty string if
                // there were no targets.
                Browser.WebView.CoreWebView2.Navigate(targetLink);
                // The tool name is inserted into the completion text before it is logged and
                // shown.
                string completedMessage = ScrapeMessages.Current.Completed.Replace(Module1.SERT("", 2075605287), ToolName);
                AddLog(completedMessage, Module1.SERT("毵毒毚毓", 1923836860), true);
                ShowSuccessDialog(completedMessage, true);
            }
            catch (Exception ex)
            {
                // The target that failed stays in Session.Targets, because entries are removed
                // only when skipped or after saving, so it is tried again on a later run.
                AddLog(string.Format(Config.NavigateToTargetDetailFailed, step, ex.Message), Module1.SERT("ΗΠΠνΠ", 17040338), true);
                StopScrape();
            }
        }
    }
}
