/*
 * Names one action of a target site.
 */
namespace Obsalin;

public class TargetAction
{
    public string Name { get; set; }
}
