/*
 * Settings for scraping the Encuentra24 Honduras site. They hold the listing URL for each
 * category, the XPath queries for listing links, paging and seller details, the suffix for the
 * seller's location page, and text templates. BaseConfig loads one instance from
 * Encuentra24HondurasConfig.json beside the program, and the members named in that file replace
 * these defaults.
 */
using System.Collections.Generic;

namespace Obsalin;

/// <summary>
/// Loading replaces objects rather than filling them. So a Categories map in the JSON file replaces
/// all four default categories instead of adding to them.
/// </summary>
public class Encuentra24HondurasConfig : BaseConfig<Encuentra24HondurasConfig>
{
    /// <summary>Category name to its listing URL.</summary>
    public Dictionary<string, string> Categories { get; set; } = new Dictionary<string, string>
    {
        ["Bienes raices"] = "https://www.encuentra24.com/honduras-es/bienes-raices",
        ["Autos"] = "https://www.encuentra24.com/honduras-es/autos",
        ["Empleos"] = "https://www.encuentra24.com/honduras-es/empleos",
        ["Servicios"] = "https://www.encuentra24.com/honduras-es/servicios",
    };

    /// <summary>
    /// Matches the description link of each listing tile on a category page.
    /// </summary>
    public string List_Element { get; set; } = "//div[contains(@class,'d3-ad-tile')]//a[contains(@class,'d3-ad-tile__description')]";
    public string NextPage_Element { get; set; } = "//a[@rel='next']";
    /// <summary>
    /// This query and the name, photo and address queries below look only inside the seller box
    /// (class d3-seller), so links elsewhere on the page are not matched.
    /// </summary>
    public string Username_Element { get; set; } = "//div[contains(@class,'d3-seller')]//a[contains(@href,'/user/')]";
    public string Name_Element { get; set; } = "//div[contains(@class,'d3-seller')]//*[contains(@class,'d3-seller__name')]";
    public string Photo_Element { get; set; } = "//div[contains(@class,'d3-seller')]//img";
    public string Phone_Element { get; set; } = "//a[starts-with(@href,'tel:')]";
    public string Star_Element { get; set; } = "//*[contains(@class,'d3-rating')]";
    public string Map_Element { get; set; } = "//a[contains(@href,'maps.google')]";
    public string Address_Element { get; set; } = "//*[contains(@class,'d3-seller__address')]";
    public string Scroll_Area_Element { get; set; } = "//*[contains(@class,'d3-seller__hours')]";

    /// <summary>Added to the seller's link for the seller's location page.</summary>
    public string OpenTimeAfter { get; set; } = "?tab=location";

    /// <summary>{0} the GetDetail text, {1} index, {2} total, {3} name.</summary>
    public string NavigateToDetailPage { get; set; } = "{0} {1}/{2}: {3}";

    /// <summary>{0} step, {1} message.</summary>
    public string NavigateToTargetDetailFailed { get; set; } = "Step {0} failed: {1}";
}
