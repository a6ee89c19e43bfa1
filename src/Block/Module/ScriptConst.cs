/*
 * Arrow-function scripts that each take one page element and return its src, innerText, href or
 * trimmed innerText.
 */
namespace Obsalin.Block.Module;

/// <summary>JavaScript functions of one element.</summary>
public static class ScriptConst
{
    public const string GetImageSrc = "ele => ele.src";
    public const string GetTextHref = "ele => ele.innerText";
    public const string GetLocationHref = "ele => ele.href";
    public const string GetTextTrim = "ele => ele.innerText.trim()";
}
