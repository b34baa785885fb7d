using System.Collections.Generic;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// The custom filters saved in the projects folder (file CustomFilters.xml).
    /// </summary>
    public class DBCustomFilters
    {
        private readonly ItemStore<CustomFilter> store = new ItemStore<CustomFilter>(
            "CustomFilters.xml", f => f.Id, (f, id) => f.Id = id, f => f.ExpressionList.ForEach(r => r.CustomFilter = f));

        /// <summary>
        /// Opens the filters of the projects folder; false when they can't be opened that way.
        /// </summary>
        public bool Init(string projectsPath, bool readOnly)
        {
            return store.Init(projectsPath, readOnly);
        }

        public IList<CustomFilter> GetAllCustomFilters()
        {
            return store.GetAll();
        }

        public CustomFilter FetchCustomFilter(int id)
        {
            return store.Fetch(id);
        }

        public void StoreCustomFilter(CustomFilter customFilter)
        {
            store.Store(customFilter);
        }

        public void RemoveCustomFilter(CustomFilter customFilter)
        {
            store.Remove(customFilter);
        }
    }
}
