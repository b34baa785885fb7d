/*
 * Restores a CustomFilter into the collection at a given index.
 */
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.ObjectModel
{
    public interface ICustomFilterCollection<T>
    {
        void RestoreItem(int index, CustomFilter customFilter);
    }
}
