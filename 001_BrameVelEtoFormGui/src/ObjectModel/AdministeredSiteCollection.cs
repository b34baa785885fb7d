/*
 * Mirrors the administered sites held in TheApp.Instance.AppState. Init reloads the list from that
 * state, edits happen in memory, and Save writes the whole list back as an array and persists the
 * state.
 */
using System.Linq;
using BrameVel.BL.Sites;
using BrameVel.EtoFormGui;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
	public class AdministeredSiteCollection : CollectionBase<AdministeredSite>, IAdministeredSiteCollection<AdministeredSite>
	{
		public AdministeredSite ElementAt(int index)
		{
			return this [index];
		}

		/// <summary>
		/// Returns false without change when item is absent; otherwise removes the first match.
		/// </summary>
		public bool Remove(AdministeredSite item)
		{
			int index = this.IndexOf (item);
			if (index < 0)
				return false;
			this.RemoveItem (index);
			return true;
		}

		public void Init()
		{
			this.ClearItems ();
			var sites = TheApp.Instance.AppState.AdministeredSites;
			// A null list leaves the collection empty.
			if (sites == null)
				return;
			for (int i = 0; i < sites.Count; i++) {
				this.InsertItem (i, sites [i]);
			}
		}

		public void Save()
		{
			TheApp.Instance.AppState.AdministeredSites = this.ToArray ();
			TheApp.Instance.AppState.Save ();
		}
	}
}
