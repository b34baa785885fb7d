namespace BrameVel.BL
{
    /// <summary>
    /// Counts the items a long job has done out of a known total and says when the progress is
    /// worth reporting: Evaluate gives the progress each time the whole percentage moves by at
    /// least the step (1 unless given), and at the end; otherwise null.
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
            current += done;
            int percent = total <= 0 ? 100 : (int)(100L * current / total);
            if (percent - lastPercent < step && current < total)
            {
                return null;
            }
            lastPercent = percent;
            return new ProgressionEventArgs(current, total);
        }
    }
}
