/*
 * Index-based editing of ExpressionsSet items: restore, set, insert, and remove by index or by
 * item. RestoreItem also returns an ExpressionsSet.
 */
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.ObjectModel
{
    public interface IExpressionsSetCollection<T>
    {
        ExpressionsSet RestoreItem(int index, ExpressionsSet expressionsSet);
        void SetItem(int index, ExpressionsSet expressionsSet);
        void InsertItem(int index, ExpressionsSet expressionsSet);
        void RemoveItem(int index);
        void RemoveItem(ExpressionsSet expressionsSet);
    }
}
