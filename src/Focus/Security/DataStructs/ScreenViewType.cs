/*
 * Enumeration of screen views; MainView, numbered 1, is its only member.
 */
namespace Focus.Security.DataStructs
{
    public enum ScreenViewType
    {
        MainView = 1,
    }
}
