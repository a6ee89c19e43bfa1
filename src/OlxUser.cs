/*
 * Wraps an OlxUserData value in its one settable Data property.
 */
namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData Data { get; set; }
    }
}
