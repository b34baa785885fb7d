/*
 * Switches the current thread's UI culture for the span of a using block and puts the previous
 * culture back on Dispose.
 */
namespace BrameVel.WinFormGui.Helpers
{
    using System;
    using System.Globalization;
    using System.Threading;

    public class CultureUIIsland: IDisposable
    {
        private CultureInfo prevCulture;

        public CultureUIIsland(CultureInfo islandCulture)
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = islandCulture;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Restores on whichever thread calls Dispose, so the island must be disposed on the thread
        /// that created it.
        /// </summary>
        protected virtual void Dispose(bool managed)
        {
            if (managed)
            {
                Thread.CurrentThread.CurrentUICulture = prevCulture;
            }
        }
    }
}
