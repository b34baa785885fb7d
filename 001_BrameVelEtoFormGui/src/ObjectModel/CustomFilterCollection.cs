/*
 * Keeps a list of CustomFilter entities in step with a DBCustomFilters store in the projects path.
 * Init loads all stored filters; inserts, SetItem2 and removals write to the store before changing
 * the list, while RestoreItem replaces an item with the stored copy.
 */
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
	public class CustomFilterCollection : CollectionBase<CustomFilter> , ICustomFilterCollection<CustomFilter>
	{

		DBCustomFilters db = new DBCustomFilters();
		public bool Init()
		{
			var projectsPath = IocContainer.GetProjectsHandler().GetProjectsPath();
			// Read-write access is tried first and read-only second; if both fail, false is
			// returned and the list is left untouched.
			if (!db.Init(projectsPath, readOnly: false) && !db.Init(projectsPath, readOnly:true))
				return false;
			this.ClearItems ();
			var customFilters = db.GetAllCustomFilters ();
			for (int i = 0; i < customFilters.Count; i++) {
				// base.InsertItem bypasses the override, so loaded filters are not stored again.
				base.InsertItem (i,customFilters [i]);
			}
			return true;
		}

		public void SetItem2(int index,CustomFilter customFilter)
		{
			db.StoreCustomFilter (customFilter);
			base.SetItem (index,customFilter);
		}

		public void AddItem(CustomFilter customFilter)
		{
			int index = this.Count;
			InsertItem (index,customFilter);

		}

		protected override void InsertItem(int index,CustomFilter customFilter)
		{
			db.StoreCustomFilter (customFilter);
			base.InsertItem (index, customFilter);
		}


		/// <summary>
		/// Removes the first item equal to customFilter under ==, through the overriding
		/// RemoveItem(int), so it is also deleted from the store; if nothing matches, nothing
		/// happens.
		/// </summary>
		public void RemoveItem(CustomFilter customFilter)
		{
			int count = this.Count;
			for (int i = 0; i < count; i++) {
				if (this.Items [i] == customFilter) {
					RemoveItem (i);
					break;
				}
			}
		}

		protected override void RemoveItem(int index)
		{
			CustomFilter customFilter = this.Items [index];
			db.RemoveCustomFilter (customFilter);
			base.RemoveItem (index);
		}

		public void RestoreItem(int index,CustomFilter customFilter)
		{
			var freshCustomFilter = db.FetchCustomFilter (customFilter.Id);
			// SetItem is not overridden here, so the fetched copy replaces the item without being
			// stored back.
			SetItem (index,freshCustomFilter);
		}
	}
}
