/*
 * Enumeration of screen kinds; List, numbered 1, is its only member.
 */
namespace Focus.Security.DataStructs
{
    public enum ScreenType
    {
        List = 1,
    }
}
