using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.Controls;

namespace BrameVel.BL.Links
{
    /// <summary>
    /// A breakdown report of the links inspector: the tab (T) it is shown in, its tree of links
    /// grouped by a value, and the texts and pie chart of that tree.
    /// </summary>
    public class RepDescrLinks<T>
    {
        private readonly T suggEnum;
        private readonly Func<T, ITabPageAdapter> tabWrapper;

        public RepDescrLinks(T suggEnum, Func<T, ITabPageAdapter> tabWrapper)
        {
            this.suggEnum = suggEnum;
            this.tabWrapper = tabWrapper;
        }

        public ISuggestionTreeLinksView SuggTree { get; set; }

        public Func<bool> IsTabSelectedFunc { get; set; }

        /// <summary>
        /// The name of the value the links are grouped by, read when shown.
        /// </summary>
        public Func<string> DupValueNameFunc { get; set; }

        /// <summary>
        /// The text shown for an empty value.
        /// </summary>
        public Func<string> EmptyTextFunc { get; set; }

        public PieChartParametersLinks<string> PieChartParams { get; set; }

        /// <summary>
        /// Ties each report to its tab (whose Tag becomes the report's T) and hands its tree the
        /// texts, the pie chart parameters and the test of whether its tab is selected.
        /// </summary>
        public static void DoPlumbing(List<RepDescrLinks<T>> reports)
        {
            foreach (RepDescrLinks<T> report in reports)
            {
                report.tabWrapper(report.suggEnum).Tag = report.suggEnum;
                report.SuggTree.SetIsSelectedFunc(report.IsTabSelectedFunc);
                report.SuggTree.SetPieChartParameters(report.PieChartParams);
                report.SuggTree.SetDupValueName(report.DupValueNameFunc);
                if (report.EmptyTextFunc != null)
                {
                    report.SuggTree.SetEmptyTextFuncText(report.EmptyTextFunc);
                }
            }
        }
    }
}
