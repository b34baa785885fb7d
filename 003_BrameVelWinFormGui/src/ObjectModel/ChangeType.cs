/*
 * Kinds of collection change: an item added, removed or replaced, or the whole collection cleared.
 */
namespace BrameVel.WinFormGui.ObjectModel
{
    public enum ChangeType
    {
        Added,
        Removed,
        Replaced,
        Cleared
    }
}
