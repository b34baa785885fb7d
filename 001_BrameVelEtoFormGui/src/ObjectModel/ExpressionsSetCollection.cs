/*
 * Keeps a list of ExpressionsSet entities in step with a DBExpressionsSets store in the projects
 * path. Init loads all stored sets. SetItem, InsertItem and RemoveItem write to or delete from the
 * store before changing the list, and RestoreItem swaps in the stored copy and returns it.
 */
using System.Collections.Generic;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
	public class ExpressionsSetCollection : CollectionBase<ExpressionsSet> , IExpressionsSetCollection<ExpressionsSet>
	{
		DBExpressionsSets db = new DBExpressionsSets();
		public bool Init()
		{
			var projectsPath = IocContainer.GetProjectsHandler().GetProjectsPath();
			// Read-write is tried before read-only; if both fail, the list is left untouched and
			// false is returned.
			if (!db.Init(projectsPath, readOnly: false) && !db.Init(projectsPath, readOnly: true))
				return false;
			this.ClearItems ();
			IList<ExpressionsSet> expressionSets = db.GetAllExpressionsSets ();
			for (int i = 0; i < expressionSets.Count; i++) {
				// Calls base.InsertItem directly so loaded sets are not written back to the store.
				base.InsertItem (i, expressionSets [i]);
			}
			return true;
		}

		public void SetItem(int index,ExpressionsSet expressionsSet)
		{
			db.StoreExpressionsSet (expressionsSet);
			base.SetItem (index, expressionsSet);
		}

		public void InsertItem(int index,ExpressionsSet expressionsSet)
		{
			db.StoreExpressionsSet (expressionsSet);
			base.InsertItem (index, expressionsSet);
		}

		public void RemoveItem(int index)
		{
			ExpressionsSet expressionsSet = this.Items [index];
			db.RemoveExpressionsSet (expressionsSet);
			base.RemoveItem (index);
		}

		/// <summary>
		/// Removes the first item equal under == by calling this class's RemoveItem(int), so the
		/// store deletion also happens; if nothing matches, nothing happens.
		/// </summary>
		public void RemoveItem(ExpressionsSet expressionsSet)
		{
			for (int i = 0; i < this.Items.Count; i++) {
				if (this.Items [i] == expressionsSet) {
					RemoveItem (i);
					break;
				}
			}
		}

		/// <summary>
		/// Only expressionsSet.Id is read; base.SetItem places the fetched copy at index without
		/// storing it again.
		/// </summary>
		public ExpressionsSet RestoreItem(int index,ExpressionsSet expressionsSet)
		{
			var freshExpressionsSet = db.FetchExpressionsSet (expressionsSet.Id);
			base.SetItem (index, freshExpressionsSet);
			return freshExpressionsSet;
		}
	}
}
