/*
 * An immutable action report: a name, the current step and a description, which the menu joins
 * with dashes.
 */
namespace Obsalin;

public class ParamAction
{
    public ParamAction(string name, string currentAction, string description)
    {
        Name = name;
        CurrentAction = currentAction;
        Description = description;
    }

    public string Name { get; }
    public string CurrentAction { get; }
    public string Description { get; }
}
