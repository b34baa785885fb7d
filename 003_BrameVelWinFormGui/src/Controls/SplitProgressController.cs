namespace BrameVel.WinFormGui.Controls
{
    /// <summary>
    /// Drives a split progress view: the percentage, maximum and caption of its bar, and hiding it.
    /// Without a view it only keeps the maximum and the percentage.
    /// </summary>
    public class SplitProgressController
    {
        /// <summary>
        /// A bar that shows how far the work is (Blocks, also called Normal), or one that only
        /// shows that work goes on (Continuous, also called Marquee).
        /// </summary>
        public enum ProgressStyle
        {
            Blocks,
            Continuous,
            Marquee = Continuous,
            Normal = Blocks
        }

        private readonly ISplitProgressView view;
        private int maximum = 100;
        private double percentage;

        public SplitProgressController(ISplitProgressView view)
        {
            this.view = view;
        }

        private TextProgressBarController Bar
        {
            get { return view == null ? null : view.GetTextProgerssBarView().Controller; }
        }

        public double Percentage
        {
            get { return view == null ? percentage : view.Percentage; }
            set
            {
                percentage = value;
                if (view != null)
                    view.Percentage = value;
            }
        }

        public string ActionText
        {
            set
            {
                if (view != null)
                    Bar.ActionText = value;
            }
        }

        public bool ShowDecimalValues
        {
            set
            {
                if (view != null)
                    Bar.ShowDecimalValues = value;
            }
        }

        /// <summary>
        /// True without a view, so that nothing tries to update one.
        /// </summary>
        public bool IsFormDisposed
        {
            get { return view == null || view.IsFormDisposed; }
        }

        public int GetMaximum()
        {
            return view == null ? maximum : Bar.GetMaximum();
        }

        public void SetMaximum(int total)
        {
            maximum = total;
            if (view != null)
                view.SetMaximum(total);
        }

        public void SetValue(int current)
        {
            if (view != null)
                view.SetValue(current);
        }

        public void Hide()
        {
            if (view != null)
                view.Hide();
        }
    }
}
