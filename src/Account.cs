/*
 * Holds an account's code and its display name, which the menu shows.
 */
namespace Obsalin;

public class Account
{
    public string Code { get; set; }
    public string Name { get; set; }
}
