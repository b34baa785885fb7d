/*
 * Builder that turns pages grouped by string key into suggestion tree nodes. It raises
 * PercentageChanged while it works and caps the counts of first-level and second-level nodes.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.Controls {
    public interface ISuggestionTreeModelBuilder {
        /// <summary>
        /// The word, width and line computers are plug-in functions that map text to an int.
        /// </summary>
        Func<string, int> WordCounter { get; set; }
        Func<string, int> WidthComputer { get; set; }
        Func<string, int> LinesComputer { get; set; }
        bool Stopped { get; set; }
        void Stop();
        /// <summary>
        /// The total is passed in rather than counted from the dictionary.
        /// </summary>
        void Start(Dictionary<string, List<CrawledPage>> dic, int preComputedTotal, SuggTreeBuildOptions options);
        event EventHandler<ProgressionEventArgs> PercentageChanged;
        int Max1stLevelNodes { get; set; }
        int Max2ndLevelNodes { get; set; }
    }
}
