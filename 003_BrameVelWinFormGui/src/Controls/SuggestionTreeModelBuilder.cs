/*
 * Builds a two-level page tree into the TreeModel given to the constructor. Top nodes are
 * dictionary keys, ordered by page count descending and then by key, and their leaves are each
 * group's crawled pages sorted by decoded path. Max1stLevelNodes and Max2ndLevelNodes cap groups
 * and pages, with the excess replaced by one dummy node whose text adds a license notice; in any
 * case a group never shows more than 10000 pages. Optional per-group metrics come from the
 * WordCounter, WidthComputer and LinesComputer delegates, as SuggTreeBuildOptions requests.
 * Progress is raised through PercentageChanged, and a Stopped flag is checked before each group
 * and each page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aga.Controls.Tree;
using BrameVel.Spider.DB.Entities;
using BrameVel.BL;
using BrameVel.WinFormGui.Helpers;
using System.Globalization;

namespace BrameVel.WinFormGui.Controls {
    public class SuggestionTreeModelBuilder : ISuggestionTreeModelBuilder {
        private Aga.Controls.Tree.TreeModel model;
        private static char[] newLineMarker = new char[] { '\r', '\n' };

        private const int maxKeyLength = 2046;

        public SuggestionTreeModelBuilder(TreeModel model) {
            this.model = model;

            // int.MaxValue means no limit, so both caps stay off unless a caller lowers them.
            Max1stLevelNodes = int.MaxValue;
            Max2ndLevelNodes = int.MaxValue;
        }

        /// <summary>
        /// Each delegate must be set when its matching option is on, because Start calls it
        /// directly.
        /// </summary>
        public Func<string, int> WordCounter { get; set; }
        public Func<string, int> WidthComputer { get; set; }
        public Func<string, int> LinesComputer { get; set; }

        public int Max1stLevelNodes { get; set; }
        public int Max2ndLevelNodes { get; set; }

        public bool Stopped { get; set; }

        public void Stop() {
            Stopped = true;
        }

        /// <summary>
        /// Requires non-null options and lists. Each page list is sorted in place, so the caller's
        /// lists come back reordered.
        /// </summary>
        public void Start(Dictionary<string, List<CrawledPage>> dic, int preComputedTotal, SuggTreeBuildOptions options) {
            Stopped = false;

            ProgressiveLauncher tickAdvancer = new ProgressiveLauncher(preComputedTotal);

            // The default cap is 10000. A smaller Max2ndLevelNodes replaces it and adds the
            // license text to the overflow message; for example, 50 gives a cap of 50 with the
            // notice, while 20000 keeps 10000 without it.
            int max2ndLevelNodes = 10000;
            string overflow2ndLvlText = Resources.Strings.SuggestionTree_ThereAreOtherPagesInThisGroup;

            if (Max2ndLevelNodes != int.MaxValue && Max2ndLevelNodes < max2ndLevelNodes) {
                max2ndLevelNodes = Max2ndLevelNodes;
                overflow2ndLvlText = overflow2ndLvlText + " " + Resources.Strings.SuggestionTree_PurcheseLicense2SeeMore;
            }

            var lms = dic.Keys.OrderByDescending(x => dic[x].Count).ThenBy(x => x);
            // Counts groups only when a group cap is set.
            int cc = 0;

            foreach (string key in lms) {
                if (Stopped) {
                    return;
                }

                // Example: with Max1stLevelNodes 3 and 5 keys, cc reaches 4 on the fourth key. A
                // root dummy then reports 2 more groups and the loop ends.
                if (Max1stLevelNodes != int.MaxValue) {
                    cc++;
                    if (Max1stLevelNodes < cc) {
                        string str = Resources.Strings.SuggestionTree_ThereAreOtherGroups;
                        int diffCC = dic.Keys.Count - Max1stLevelNodes;
                        string overflow1stLvlText = string.Format(CultureInfo.CurrentCulture, str, diffCC) + " " + Resources.Strings.SuggestionTree_PurcheseLicense2SeeMore;


                        SuggNode dummyNode = new SuggNode();
                        dummyNode.IsDummy = true;
                        dummyNode.Text = overflow1stLvlText;
                        dummyNode.MyIsLeaf = true;

                        model.Root.Nodes.Add(dummyNode);

                        // A single tick is evaluated for the dummy, not one per page in the
                        // dropped groups.
                        ProgressionEventArgs dummyEvt = tickAdvancer.Evaluate();
                        if (dummyEvt != null) {
                            OnPercentageChanged(dummyEvt);
                        }
                        break;
                    }
                }

                List<CrawledPage> lst = dic[key];

                // Culture-sensitive comparison of PathDecoded, applied in place.
                lst.Sort(new Comparison<CrawledPage>(delegate(CrawledPage x, CrawledPage y) { return x.PathDecoded.CompareTo(y.PathDecoded); }));

                SuggNode firstLevelNode = new SuggNode();
                firstLevelNode.Tag = lst;

                #region display
                string value = key;
                // At most 2046 characters are kept, then the label is cut at the first CR or LF.
                if (value.Length > maxKeyLength) {
                    value = key.Substring(0, maxKeyLength);
                }
                int ind = value.IndexOfAny(newLineMarker);
                if (ind >= 0) {
                    value = value.Substring(0, ind);
                }

                firstLevelNode.Text = string.Format(CultureInfo.InvariantCulture, "({0:00}) {1}", lst.Count, value);
                #endregion

                // Metrics are measured on the raw key. Word, width and line counts stay at their
                // defaults unless their options are on.
                firstLevelNode.TopItemChars = key.Length;
                if (options.ShowTopItemWords) {
                    firstLevelNode.TopItemWords = WordCounter(key);
                }
                if (options.ShowTopItemWidth) {
                    firstLevelNode.TopItemWidth = WidthComputer(key);
                }
                if (options.ShowTopItemLines) {
                    firstLevelNode.TopItemLines = LinesComputer(key);
                }

                model.Root.Nodes.Add(firstLevelNode);

                int cc2 = 0;
                foreach (CrawledPage page in lst) {
                    if (Stopped) {
                        return;
                    }

                    // Example: a cap of 50 and 80 pages give 50 leaves and a dummy reporting 30.
                    // The dummy carries the group's metrics just like a real leaf.
                    if (cc2 >= max2ndLevelNodes) {
                        SuggNode dummyNode = new SuggNode();
                        dummyNode.IsDummy = true;
                        int diffCC = lst.Count - max2ndLevelNodes;
                        dummyNode.Text = string.Format(CultureInfo.CurrentCulture, overflow2ndLvlText, diffCC);
                        dummyNode.TopItemChars = key.Length;
                        dummyNode.TopItemWords = firstLevelNode.TopItemWords;
                        dummyNode.TopItemWidth = firstLevelNode.TopItemWidth;
                        dummyNode.TopItemLines = firstLevelNode.TopItemLines;

                        dummyNode.MyIsLeaf = true;

                        firstLevelNode.Nodes.Add(dummyNode);

                        // The omitted page count goes to Evaluate in one call instead of one tick
                        // per page.
                        ProgressionEventArgs dummyEvt = tickAdvancer.Evaluate(diffCC);
                        if (dummyEvt != null) {
                            OnPercentageChanged(dummyEvt);
                        }
                        break;
                    } else {
                        ProgressionEventArgs evt = tickAdvancer.Evaluate();
                        if (evt != null) {
                            OnPercentageChanged(evt);
                        }

                        SuggNode secondLevelNode = new SuggNode();

                        secondLevelNode.Tag = page;

                        // Leaf text is a two-digit running number, a space, and UriLeftPart
                        // followed by the decoded path.
                        secondLevelNode.Text = string.Format(CultureInfo.InvariantCulture, "{0:00} {1}{2}", ++cc2, page.UriLeftPart, page.PathDecoded);
                        secondLevelNode.TopItemChars = key.Length;
                        secondLevelNode.TopItemWords = firstLevelNode.TopItemWords;
                        secondLevelNode.TopItemWidth = firstLevelNode.TopItemWidth;
                        secondLevelNode.TopItemLines = firstLevelNode.TopItemLines;
                        
                        // Status text and icon come from StatusCodeGuiHelper; the bitmap choice
                        // receives the whole page, not just its status code.
                        secondLevelNode.StatusCodeText = StatusCodeGuiHelper.GetStatusCodeTextEx(page.StatusCode);
                        secondLevelNode.StatusCodeIcon = StatusCodeGuiHelper.GetBitmap(page);
                        secondLevelNode.Title = page.Title;
                        secondLevelNode.Canonical = page.CanonicalUrl;
                        secondLevelNode.Referrer = page.ReferrerPathDecoded;

                        secondLevelNode.MyIsLeaf = true;

                        firstLevelNode.Nodes.Add(secondLevelNode);
                    }
                }
            }

            ProgressionEventArgs finalEvt = tickAdvancer.Evaluate();
            if (finalEvt != null) {
                OnPercentageChanged(finalEvt);
            }

            // Finished; any further progress events are suppressed.
            Stopped = true;
        }

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// Once Stopped is true, nothing is raised.
        /// </summary>
        protected virtual void OnPercentageChanged(ProgressionEventArgs e) {
            if (Stopped) {
                return;
            }

            EventHandler<ProgressionEventArgs> handler = PercentageChanged;
            if (handler != null) {
                handler(this, e);
            }
        }
    }
}
