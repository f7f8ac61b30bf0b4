/*
 * Lets a null string call IsNullOrEmpty as an extension without throwing.
 */
namespace HardwareInterface.SDK;

public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);
}
