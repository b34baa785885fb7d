/*
 * Indexed collection with Count, ElementAt and Remove, plus Init and Save calls.
 */
namespace BrameVel.WinFormGui.ObjectModel
{
    public interface IAdministeredSiteCollection<T>
    {
        int Count { get; }
        T ElementAt(int index);
        bool Remove(T item);
        void Init();
        void Save();
    }
}
