/*
 * Shows a histogram the tab computes, loading it into the view lazily. SetContent stores the
 * bucket collection, marks it pending and draws it at once only when the tool is visible.
 * LoadContent, called again when the view appears, draws a pending collection once and then
 * returns early until the next SetContent.
 */
using System.Linq;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.WinFormGui.Tools
{
    /// <summary>
    /// Draws the distribution the tab's analysis last chose (title lengths, words...) with its
    /// count, mean and median.
    /// </summary>
    public class HistogramWindowController : IController, ICloseController
    {
        private IHistogramWindowView view;
        private HistoBucketCollection<CrawledPage> buckets;
        private bool needsToBeLoaded;

        public HistogramWindowController(IHistogramWindowView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public IView View
        {
            get { return view; }
        }

        public void SetContent(HistoBucketCollection<CrawledPage> buckets)
        {
            this.buckets = buckets;
            needsToBeLoaded = true;
            if (view.IsToolVisible())
            {
                LoadContent();
            }
        }

        public void LoadContent()
        {
            if (!needsToBeLoaded)
            {
                return;
            }

            // Clearing the flag first means a null collection still counts as loaded: the view is
            // cleared once.
            needsToBeLoaded = false;
            view.ClearAll();
            if (buckets == null)
            {
                return;
            }

            buckets.ComputeValues();
            view.DisplayGraph(buckets);
            // Sums the items of every bucket, e.g. buckets of 2, 5 and 3 pages give 10.
            view.DisplayElementsCount(buckets.Buckets.Sum(b => b.List.Count));
            view.DisplayElementsMean(buckets.Mean);
            view.DisplayElementsMedian(buckets.Median);
        }

        public void CloseForm()
        {
            // Acts only under Eto; once View is cleared, later calls return here.
            if (!TheApp.Instance.Eto || view == null)
            {
                return;
            }

            view.CloseForm();
            view.DisposeForm();
            view = null;
        }

        public void OnFormClosed()
        {
        }
    }
}
