/*
 * Pie graphs for link descriptors that build their own breakdown from a LinkFinder through the
 * link-specific parameters and then redraw; the string and bool subclasses only fix the key type.
 */
using BrameVel.BL.Links;
using BrameVel.Spider.Links;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.EtoFormGui.Controls
{
    public class BreakDownPieGraphTLinks<K> : BreakDownPieGraph<K, LinkDescriptor>
    {
        public BreakDownPieGraphTLinks()
            : base()
        {

        }
        /// <summary>
        /// Needs SetParameters to have been given a PieChartParametersLinks&lt;K&gt;, since the
        /// parameters are cast to that type.
        /// </summary>
        public void TakeDistributionBreakdown(LinkFinder linkFinder)
        {
            breakDown = ((PieChartParametersLinks<K>)parameters).BreakDownFunc(linkFinder);
            GraphBreakDown();
        }
    }

    public class BreakDownPieGraphStringLinks : BreakDownPieGraphTLinks<string>
    {
        public BreakDownPieGraphStringLinks()
            : base()
        {

        }
    }

    public class BreakDownPieGraphBoolLinks : BreakDownPieGraphTLinks<bool>
    {
        public BreakDownPieGraphBoolLinks()
            : base()
        {

        }
    }
}
