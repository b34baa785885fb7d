/*
 * Fills a caller-supplied TreeGridItemCollection with a two-level tree built from a dictionary
 * that maps a key to crawled pages. Each key becomes a group row and each of its pages becomes a
 * child row. Groups are ordered by page count (largest first) and then by key, and pages are
 * ordered by decoded path. When the group or child caps are exceeded, a single dummy row reports
 * how many were left out. Progress goes out through PercentageChanged via a ProgressiveLauncher,
 * and the shared Stopped flag lets Stop end Start early and mutes further events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class SuggestionTreeModelBuilderEto : ISuggestionTreeModelBuilder
    {
        /// <summary>
        /// Group rows are appended straight to this collection, and child rows go into each group
        /// row's Children.
        /// </summary>
        TreeGridItemCollection model;

        public SuggestionTreeModelBuilderEto(TreeGridItemCollection model)
        {
            this.model = model;
            // int.MaxValue is the sentinel for "no cap", and Start compares against it.
            Max1stLevelNodes = int.MaxValue;
            Max2ndLevelNodes = int.MaxValue;
        }

        /// <summary>
        /// The displayed key is cut at the first CR or LF.
        /// </summary>
        static char[] newLineMarker = new char[] { '\r', '\n' };

        /// <summary>
        /// These three delegates are invoked only when the matching option is on, so they must be
        /// set in that case, or the call throws NullReferenceException.
        /// </summary>
        public Func<string, int> WordCounter { get; set; }
        public Func<string, int> WidthComputer { get; set; }
        public Func<string, int> LinesComputer { get; set; }
        public int Max1stLevelNodes { get; set; }
        public int Max2ndLevelNodes { get; set; }
        public bool Stopped { get; set; }

        public void Stop()
        {
            Stopped = true;
        }

        /// <summary>
        /// This length limit applies only to the displayed key text; the metrics use the full key.
        /// </summary>
        const int maxKeyLength = 2046;
        /// <summary>
        /// Stopped is reset here so that an earlier Stop or completed run does not end this run at
        /// once; preComputedTotal is handed to the launcher as the progress total.
        /// </summary>
        public void Start(Dictionary<string, List<CrawledPage>> dic, int preComputedTotal, SuggTreeBuildOptions options)
        {
            Stopped = false;
            ProgressiveLauncher launcher = new ProgressiveLauncher(preComputedTotal, null);
            // Children are capped at 10000 by default. A smaller Max2ndLevelNodes replaces the cap
            // and extends the message: a value of 50 gives a cap of 50 with the extra text, while
            // a value of 20000 keeps 10000 and the plain message.
            int maxOfMax2ndLevelNodes = 10000;
            String key2 = Strings.SuggestionTree_ThereAreOtherPagesInThisGroup;
            if (Max2ndLevelNodes != int.MaxValue)
            {
                if (Max2ndLevelNodes < maxOfMax2ndLevelNodes)
                {
                    maxOfMax2ndLevelNodes = Max2ndLevelNodes;
                    key2 = key2 + " " + Strings.SuggestionTree_PurcheseLicense2SeeMore;
                }
            }
            bool first = true;
            int grp = 0;
            // Keys are copied and sorted by page count descending, then by key using the default
            // string comparer.
            foreach (String key in new List<string>(dic.Keys).OrderByDescending(x => dic[x].Count).ThenBy(x => x))
            {
                if (Stopped) return;
                if (Max1stLevelNodes != int.MaxValue)
                {
                    // grp is only counted when a cap is set. With 12 keys and a cap of 10, the
                    // 11th key gives grp 11 > 10 and rest = 2, so one message row is added and the
                    // group loop ends.
                    if (Max1stLevelNodes < ++grp)
                    {
                        String msg = Strings.SuggestionTree_ThereAreOtherGroups;
                        int rest = dic.Keys.Count - Max1stLevelNodes;
                        msg = String.Format(System.Globalization.CultureInfo.CurrentCulture, msg, rest) + " " + Strings.SuggestionTree_PurcheseLicense2SeeMore;
                        SuggNode miniSuggNode = new SuggNode();
                        miniSuggNode.IsDummy = true;
                        miniSuggNode.MyIsLeaf = true;
                        model.Add(miniSuggNode);
                        // The row holds eleven values in column order: tree icon, text, four key
                        // metrics, status icon, status text, canonical, referrer and title.
                        miniSuggNode.Values = new object[] { null, msg, null, null, null, null, null, String.Empty, String.Empty, String.Empty, String.Empty };
                        var progargs = launcher.Evaluate();
                        if (progargs == null)
                            break;
                        OnPercentageChanged(progargs);
                        break;
                    }
                }
                List<CrawledPage> list = dic[key];
                // List.Sort reorders the list held by the dictionary in place.
                list.Sort((x, y) => x.PathDecoded.CompareTo(y.PathDecoded));
                SuggNode sugg = new SuggNode();
                model.Add(sugg);
                // A group row's Tag holds its whole page list, while a child row's Tag holds a
                // single page.
                sugg.Tag = list;
                String myKey = key;
                if (myKey.Length > maxKeyLength)
                    myKey = key.Substring(0, maxKeyLength);
                int position = myKey.IndexOfAny(newLineMarker);
                if (position >= 0)
                    myKey = myKey.Substring(0, position);

                // Metrics are taken from the full key, not from the truncated display text.
                sugg.TopItemChars = key.Length;
                if (options.ShowTopItemWords)
                    sugg.TopItemWords = this.WordCounter(key);
                if (options.ShowTopItemWidth)
                    sugg.TopItemWidth = this.WidthComputer(key);
                if (options.ShowTopItemLines)
                    sugg.TopItemLines = this.LinesComputer(key);

                // Only the first group is expanded, and its tree icon follows that state.
                if (first)
                {
                    sugg.Expanded = true;
                    first = false;
                }
                else
                {
                    sugg.Expanded = false;
                }
                // For example, 7 pages under key "abc" display as "(07) abc"; counts above 99
                // print all their digits.
                sugg.Values = new object[] { StatusCodeEtoHelper.GetBitmapTree(false, sugg.Expanded), String.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:00}) {1}", list.Count, myKey), sugg.TopItemChars, sugg.TopItemWords, sugg.TopItemWidth, sugg.TopItemLines, null, String.Empty, String.Empty, String.Empty, String.Empty };
                int n = 0;
                foreach (CrawledPage cp in list)
                {
                    if (Stopped) return;
                    // n counts the children already added. With 10050 pages and a cap of 10000,
                    // one dummy child reports 50, progress advances by those 50, and the child
                    // loop ends.
                    if (n >= maxOfMax2ndLevelNodes)
                    {
                        SuggNode dummySuggNode = new SuggNode();
                        dummySuggNode.IsDummy = true;
                        int restToSee = list.Count - maxOfMax2ndLevelNodes;
                        dummySuggNode.MyIsLeaf = true;
                        // The assignments inside the array both set the dummy row's metric
                        // properties and supply the cell values.
                        dummySuggNode.Values = new object[] { StatusCodeEtoHelper.GetBitmapTree(true, false), String.Format(System.Globalization.CultureInfo.CurrentCulture, key2, restToSee), dummySuggNode.TopItemChars = key.Length, dummySuggNode.TopItemWords = sugg.TopItemWords, dummySuggNode.TopItemWidth = sugg.TopItemWidth, dummySuggNode.TopItemLines = sugg.TopItemLines,null, String.Empty, String.Empty, String.Empty, String.Empty };
                        sugg.Children.Add(dummySuggNode);
                        var _progargs = launcher.Evaluate(restToSee);
                        if (_progargs == null)
                            break;
                        OnPercentageChanged(_progargs);
                        break;
                    }
                    var progargs2 = launcher.Evaluate();
                    if (progargs2 != null)
                        OnPercentageChanged(progargs2);

                    SuggNode son = new SuggNode();
                    son.Tag = cp;
                    // Children copy the group's key metrics into their own metric columns.
                    son.TopItemChars = key.Length;
                    son.TopItemWords = sugg.TopItemWords;
                    son.TopItemWidth = sugg.TopItemWidth;
                    son.TopItemLines = sugg.TopItemLines;

                    son.StatusCodeText = StatusCodeGuiHelper.GetStatusCodeTextEx(cp.StatusCode);
                    son.StatusCodeIcon = StatusCodeEtoHelper.GetBitmap(cp);

                    son.Title = cp.Title;
                    son.Canonical = cp.CanonicalUrl;
                    son.Referrer = cp.ReferrerPathDecoded;

                    son.MyIsLeaf = true;
                    // The pre-increment numbers children from 1, e.g. "01 " followed by
                    // UriLeftPart and PathDecoded.
                    son.Values = new object[] { StatusCodeEtoHelper.GetBitmapTree(true, false), String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:00} {1}{2}", ++n, cp.UriLeftPart, cp.PathDecoded), son.TopItemChars, son.TopItemWords, son.TopItemWidth, son.TopItemLines, son.StatusCodeIcon, son.StatusCodeText, son.Canonical, son.Referrer, son.Title  };
                    sugg.Children.Add(son);
                }
            }
            // This final report is skipped when Stop makes Start return early.
            var progargs3 = launcher.Evaluate();
            if (progargs3 != null)
                OnPercentageChanged(progargs3);
            // Marking the run finished also mutes OnPercentageChanged until the next Start.
            Stopped = true;
        }

        #region Event

        public event EventHandler<ProgressionEventArgs> PercentageChanged;
        protected virtual void OnPercentageChanged(ProgressionEventArgs e)
        {
            // After Stop, events stay silent even while Start keeps running up to its next Stopped
            // check.
            if (Stopped) return;
            // Copying the handler to a local keeps an unsubscribe made between the check and the
            // call from causing a null invocation.
            EventHandler<ProgressionEventArgs> handler = PercentageChanged;
            if (handler != null)
                handler(this, e);
        }

        #endregion
    }
}
