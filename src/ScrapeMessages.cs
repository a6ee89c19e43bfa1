/*
 * User-facing text for the scraping tool and its settings. It is loaded once from
 * ScrapeMessages.json beside the program, so each string can be replaced, for example to translate
 * it. Members that the file leaves out keep these English defaults.
 */
namespace Obsalin;

public class ScrapeMessages : BaseConfig<ScrapeMessages>
{
    public string Start { get; set; } = "Start";
    public string Stop { get; set; } = "Stop";
    public string GetList { get; set; } = "Get list";
    /// <summary>
    /// Fills {0} of the config's NavigateToDetailPage template, giving for example "Get detail
    /// 3/20: Store".
    /// </summary>
    public string GetDetail { get; set; } = "Get detail";
    public string DetailDataNotFound { get; set; } = "Detail data not found";
    public string LinkToUserNotFound { get; set; } = "Link to the seller not found";
    public string DuplicateData { get; set; } = "Duplicate data";
    public string Completed { get; set; } = "Completed";
    public string Options { get; set; } = "Options";
    public string Filters { get; set; } = "Filters";
    public string Login { get; set; } = "Login";
    public string Username { get; set; } = "Username";
    public string Password { get; set; } = "Password";
    public string IsSaveOnlyHasPhone { get; set; } = "Save only leads with a phone";
    public string Interval { get; set; } = "Interval";
    public string NextPage { get; set; } = "Next page";
    public string Seconds { get; set; } = "seconds";
    public string FilterBlockedUrls { get; set; } = "Blocked URLs, one a line";
    public string ResetDefault { get; set; } = "Reset to default";
    public string PhoneInitial { get; set; } = "Phone initials";
}
