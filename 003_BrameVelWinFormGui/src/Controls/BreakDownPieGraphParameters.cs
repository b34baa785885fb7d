/*
 * Holds the delegates that configure a pie graph and declares closed generic subclasses of
 * BreakDownPieGraph for links and images. The links variant lets the graph compute its own
 * breakdown from a LinkFinder through BreakDownFunc, instead of receiving one through
 * SetDistributionBreakdown. The image variants add nothing to the base graph.
 */
using System;
using System.Linq.Expressions;

using BrameVel.BL.Images;
using BrameVel.BL.Breakdown;
using BrameVel.BL.Descriptors;
using BrameVel.Spider.Links;
using BrameVel.BL.Links;

namespace BrameVel.WinFormGui.Controls
{
	#region PieChartParameters
	public class PieChartParameters<K, T>
	{
		public Func<string> TitleFunc { get; set; }
		public Func<string> EmptyLabelFunc { get; set; }
		public Func<string> OthersLabelFunc { get; set; }
		public Func<K, string> LabelFunc { get; set; }
	}
	#endregion

	#region Links
	#region PieChartParametersLinks
	public class PieChartParametersLinks<K> : PieChartParameters<K, LinkDescriptor>
	{
		public Func<LinkFinder, DistributionBreakdown<K, LinkDescriptor>> BreakDownFunc { get; set; }
	}
	#endregion
		
	#region BreakDonwPieSpecializationLinks
	public class BreakDownPieGraphTLinks<K> : BreakDownPieGraph<K, LinkDescriptor>
	{
		public void TakeDistributionBreakdown(LinkFinder linkFinder)
		{
			// Parameters must have been set with a PieChartParametersLinks<K>. Any other
			// PieChartParameters type makes this cast throw InvalidCastException, and unset
			// parameters cause a NullReferenceException.
			breakDown = ((PieChartParametersLinks<K>)parameters).BreakDownFunc(linkFinder);
			GraphBreakDown();
		}
	}

	public class BreakDownPieGraphStringLinks : BreakDownPieGraphTLinks<string>
	{
	}

	public class BreakDownPieGraphBoolLinks : BreakDownPieGraphTLinks<bool>
	{
	}
	#endregion
	#endregion
		
	#region Images
	#region BreakDonwPieSpecializationImages
	public class BreakDownPieGraphStringImages : BreakDownPieGraph<string, ImgDescriptor>
	{
	}

	public class BreakDownPieGraphBoolImages : BreakDownPieGraph<bool, ImgDescriptor>
	{
	}
	#endregion
	#endregion
}
