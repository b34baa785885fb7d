using System;

namespace BrameVel.BL
{
    /// <summary>
    /// Progress of a long job: Current items done out of Total.
    /// </summary>
    public class ProgressionEventArgs : EventArgs
    {
        public ProgressionEventArgs(int current, int total)
        {
            Current = current;
            Total = total;
        }

        public int Current { get; private set; }

        public int Total { get; private set; }

        /// <summary>
        /// Current over Total, from 0 to 1; 0 while Total is 0.
        /// </summary>
        public double Percentage
        {
            get { return Total == 0 ? 0.0 : (double)Current / Total; }
        }
    }
}
