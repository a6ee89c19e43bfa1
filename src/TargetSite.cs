namespace Obsalin;

/// <summary>The tool a session belongs to, and its first action.</summary>
public class TargetSite
{
    public string Name { get; set; }
    public TargetAction OpenCategory { get; set; }
}
