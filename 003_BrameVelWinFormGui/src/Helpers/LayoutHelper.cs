/*
 * Suspends layout on every manager passed in when constructed and resumes each, in the same order,
 * on Dispose, so a using block batches layout work across several managers.
 */
namespace BrameVel.WinFormGui.Helpers
{
    using System;
    using System.Collections.Generic;

    class LayoutHelper:IDisposable
    {
        #region Constructors

        public LayoutHelper(params ILayoutManager[] layoutManagers)
        {
            // Passing no managers leaves the list empty, so both loops do nothing; passing a null
            // array makes AddRange throw ArgumentNullException.
            this.layoutManagers.AddRange(layoutManagers);

            foreach (var layoutManager in this.layoutManagers)
            {
                layoutManager.SuspendLayout();
            }
        }

        #endregion

        #region Interface members "IDisposable"

        public void Dispose()
        {           
            foreach (var layoutManager in layoutManagers)
            {
                layoutManager.ResumeLayout();
            }
        }

        #endregion

        #region Data members

        List<ILayoutManager> layoutManagers = new List<ILayoutManager>();

        #endregion
    }
}
