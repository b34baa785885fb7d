/*
 * Describes a pie chart through functions, read when needed: its title, the labels for empty and
 * "others" slices, each key K's label, and for links a breakdown of a LinkFinder's links by K.
 */
using System;
using BrameVel.BL.Breakdown;
using BrameVel.BL.Links;
using BrameVel.Spider.Links;

namespace BrameVel.WinFormGui.Controls
{
    public class PieChartParameters<K, T>
    {
        public Func<string> TitleFunc { get; set; }
        public Func<string> EmptyLabelFunc { get; set; }
        public Func<string> OthersLabelFunc { get; set; }
        public Func<K, string> LabelFunc { get; set; }
    }

    public class PieChartParametersLinks<K> : PieChartParameters<K, LinkDescriptor>
    {
        public Func<LinkFinder, DistributionBreakdown<K, LinkDescriptor>> BreakDownFunc { get; set; }
    }
}
