/*
 * Session collection with Init, Count, Remove and two insert calls. It raises ItemAdded,
 * ItemRemoved and ItemsCleared with changed-item args, and ItemRemoving with changing-item args.
 */
using System;

namespace BrameVel.WinFormGui.ObjectModel
{
	public interface ISessionCollection<T>
	{
		void Init();

		int Count { get; }
		bool Remove(T item);
		void Insert(int index, T item);
		void InsertItem(int index, T item);

		event EventHandler<ItemChangedEventArgs<T>> ItemRemoved;
		event EventHandler<ItemChangedEventArgs<T>> ItemAdded;
		event EventHandler<ItemChangingEventArgs<T>> ItemRemoving;
		event EventHandler<ItemChangedEventArgs<T>> ItemsCleared;
	}
}
