// The code's hidden strings go through SERT. There is no decoder here: it hands its text on unchanged.
internal static class Module1
{
    public static string SERT(string text, int key) => text;
}
