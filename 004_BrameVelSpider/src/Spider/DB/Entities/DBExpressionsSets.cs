using System.Collections.Generic;

namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// The data-extraction expression sets saved in the projects folder (file ExpressionsSets.xml).
    /// </summary>
    public class DBExpressionsSets
    {
        private readonly ItemStore<ExpressionsSet> store = new ItemStore<ExpressionsSet>(
            "ExpressionsSets.xml", s => s.Id, (s, id) => s.Id = id, s => { });

        /// <summary>
        /// Opens the expression sets of the projects folder; false when they can't be opened that way.
        /// </summary>
        public bool Init(string projectsPath, bool readOnly)
        {
            return store.Init(projectsPath, readOnly);
        }

        public IList<ExpressionsSet> GetAllExpressionsSets()
        {
            return store.GetAll();
        }

        public ExpressionsSet FetchExpressionsSet(int id)
        {
            return store.Fetch(id);
        }

        public void StoreExpressionsSet(ExpressionsSet expressionsSet)
        {
            store.Store(expressionsSet);
        }

        public void RemoveExpressionsSet(ExpressionsSet expressionsSet)
        {
            store.Remove(expressionsSet);
        }
    }
}
