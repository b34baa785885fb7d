namespace BrameVel.BL
{
    /// <summary>
    /// Counts the items a long job goes through out of a known total and says when the progress
    /// is worth reporting. Evaluate is called as each item starts (done: how many it stands for)
    /// and once after the last: it gives the progress of the items before this call each time the
    /// whole percentage moves by at least the step (1 unless given), and the closing value once
    /// all are done; otherwise null.
    /// </summary>
    public class ProgressiveLauncher
    {
        private readonly int total;
        private readonly int step;
        private int current;
        private int lastPercent = -1;

        public ProgressiveLauncher(int total, int? percentStep = null)
        {
            this.total = total;
            step = percentStep ?? 1;
        }

        public ProgressionEventArgs Evaluate()
        {
            return Evaluate(1);
        }

        public ProgressionEventArgs Evaluate(int done)
        {
            int before = current;
            current += done;
            if (before > total || before == total && lastPercent == 100)
            {
                return null;
            }
            int percent = total <= 0 ? 100 : (int)(100L * before / total);
            if (percent - lastPercent < step && before < total)
            {
                return null;
            }
            lastPercent = percent;
            return new ProgressionEventArgs(before, total);
        }
    }
}
