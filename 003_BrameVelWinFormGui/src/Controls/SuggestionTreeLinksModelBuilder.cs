/*
 * Fills an Aga TreeModel with a two-level tree of links: one top node per dictionary key, ordered
 * by group size descending and then by key, each with one leaf per link sorted by source URL. Each
 * leaf copies the link's fields and gets a 16x16 icon chosen for each flag. Progress goes out
 * through PercentageChanged, paced by a ProgressiveLauncher sized to preComputedTotal. Stop sets a
 * flag that is checked before each group and each link, so a build can be abandoned partway
 * through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aga.Controls.Tree;
using BrameVel.Spider.DB.Entities;
using BrameVel.BL;
using System.Drawing;
using System.Globalization;
using BrameVel.Spider.Links;

namespace BrameVel.WinFormGui.Controls {
    public class SuggestionTreeLinksModelBuilder {
        /// <summary>
        /// A group label is cut at the first of these characters, so only its first line shows.
        /// </summary>
        private static char[] newLineMarker = new char[] { '\r', '\n' };

        /// <summary>
        /// Blank 16x16 bitmap used wherever a flag value shows no icon.
        /// </summary>
        private static Image emptyImage = new Bitmap(16, 16);
        private static Image greenTick = BrameVel.WinFormGui.Images.ImgResources._112_Tick_Green_16x16_72;
        private static Image redX = BrameVel.WinFormGui.Images.ImgResources.delete_16x;
        private static Image grayedQuestion = BrameVel.WinFormGui.Images.ImgResources.question_mark_gray_16;

        private static Image nofollowIcon = BrameVel.WinFormGui.Images.ImgResources.nofollow;
        private static Image followIcon = emptyImage;

        /// <summary>
        /// Icon aliases: a link that cannot pass PR reuses the nofollow icon. A yes for receiving
        /// PR is a green tick, but a yes for wasting PR is a red X. Unknown values show the gray
        /// question mark.
        /// </summary>
        private static Image canPassPRIcon = greenTick;
        private static Image cannotPassPRIcon = nofollowIcon;

        private static Image dstReceivesYesPRIcon = greenTick;
        private static Image dstReceivesNotPRIcon = redX;
        private static Image dstReceivesPrUnknownIcon = grayedQuestion;

        private static Image dstWastesYesPRIcon = redX;
        private static Image dstWastesNotPRIcon = emptyImage;
        private static Image dstWastesPrUnknownIcon = grayedQuestion;

        private const int maxKeyLength = 2046;

        public Func<string> EmptyTextFunc { get; set; }
        public Func<string, string> LabelFunc;

        public bool ShowTopItemWords { get; set; }

        /// <summary>
        /// Set by Stop and at the normal end of Start; while it is true, OnPercentageChanged raises
        /// nothing.
        /// </summary>
        public bool Stopped { get; set; }

        public void Stop() {
            Stopped = true;
        }

        /// <summary>
        /// Requires a non-null dic, non-null lists and a non-null SourceUrl on every descriptor.
        /// Each list is sorted in place, so the caller's lists come back reordered.
        /// </summary>
        public void Start(TreeModel model, Dictionary<string, List<LinkDescriptor>> dic, int preComputedTotal) {
            Stopped = false;

            ProgressiveLauncher tickAdvancer = new ProgressiveLauncher(preComputedTotal);

            // Keys are copied to a new list before ordering. Example: a with 5 links, b with 5 and
            // c with 9 are visited as c, a, b.
            foreach (string key in new List<string>(dic.Keys).OrderByDescending(x => dic[x].Count).ThenBy(x => x)) {
                if (Stopped) {
                    return;
                }
                List<LinkDescriptor> lst = dic[key];

                // Sorts with culture-sensitive string comparison on the absolute source URI.
                lst.Sort(new Comparison<LinkDescriptor>(delegate(LinkDescriptor x, LinkDescriptor y) { return x.SourceUrl.AbsoluteUri.CompareTo(y.SourceUrl.AbsoluteUri); }));

                SuggNodeLink firstLevelNode = new SuggNodeLink();
                // The top node's Tag holds the whole sorted list, while each leaf's Tag holds a
                // single descriptor.
                firstLevelNode.Tag = lst;

                #region display
                string value = key;
                // LabelFunc may rewrite the key for display, and EmptyTextFunc supplies the text
                // when the result is null or empty.
                if (LabelFunc != null) {
                    value = LabelFunc(key);
                }

                if (string.IsNullOrEmpty(value) && EmptyTextFunc != null) {
                    value = EmptyTextFunc();
                }

                // Example: a 3000-character label with a line break at position 10 is first cut to
                // 2046 characters and then to its first 10.
                if (value.Length > maxKeyLength) {
                    value = value.Substring(0, maxKeyLength);
                }
                int ind = value.IndexOfAny(newLineMarker);
                if (ind >= 0) {
                    value = value.Substring(0, ind);
                }

                // The count is padded to two digits: 7 links gives "(07) label", and 123 prints in
                // full.
                firstLevelNode.Text = string.Format(CultureInfo.InvariantCulture, "({0:00}) {1}", lst.Count, value);
                #endregion

                // TopItemChars uses the raw key length, not the trimmed display label.
                firstLevelNode.TopItemChars = key.Length;
                if (ShowTopItemWords) {
                    firstLevelNode.TopItemWords = HtmlSuggestions.CalculateWordsCount(key);
                }

                model.Root.Nodes.Add(firstLevelNode);

                // At most 10000 leaves are shown per group; the rest collapse into one dummy leaf.
                int max2ndLevelNodes = 10000;

                int cc = 0;
                foreach (LinkDescriptor link in lst) {
                    if (Stopped) {
                        return;
                    }

                    // Once the cap is reached, one dummy leaf reports the number left out; for
                    // example, 10250 links give 250. That count goes to Evaluate in one call
                    // instead of one tick per skipped link.
                    if (cc >= max2ndLevelNodes) {
                        SuggNodeLink dummyNode = new SuggNodeLink();
                        dummyNode.IsDummy = true;
                        int diffRest = lst.Count - max2ndLevelNodes;
                        dummyNode.Text = string.Format(CultureInfo.CurrentCulture, Resources.Strings.SuggestionTreeLinks_ThereAreOtherLinks, diffRest);
                        dummyNode.MyIsLeaf = true;

                        firstLevelNode.Nodes.Add(dummyNode);

                        ProgressionEventArgs dummyEvt = tickAdvancer.Evaluate(diffRest);
                        if (dummyEvt != null) {
                            OnPercentageChanged(dummyEvt);
                        }
                        break;
                    } else {
                        // One Evaluate call per shown link; only non-null results are raised as
                        // progress.
                        ProgressionEventArgs evt = tickAdvancer.Evaluate();
                        if (evt != null) {
                            OnPercentageChanged(evt);
                        }

                        SuggNodeLink nowLevelNode = new SuggNodeLink();

                        nowLevelNode.Tag = link;

                        // The pre-increment numbers leaves from 01, and the same counter drives
                        // the cap check.
                        nowLevelNode.Text = string.Format(CultureInfo.InvariantCulture, "{0:00} {1}", ++cc, link.SourceUrl.ToString());
                        nowLevelNode.TopItemChars = key.Length;
                        nowLevelNode.TopItemWords = firstLevelNode.TopItemWords;
                        nowLevelNode.SourceUrl = link.SourceUrl;
                        nowLevelNode.DestinationUrl = link.Url;
                        nowLevelNode.AnchorText = link.AnchorText;
                        nowLevelNode.LinkType = link.LinkType;
                        nowLevelNode.NoFollow = link.NoFollow;
                        nowLevelNode.NoFollowImg = link.NoFollow ? nofollowIcon : followIcon;

                        nowLevelNode.CanPassPR = link.CanPassPR;
                        nowLevelNode.CanPassPRImg = link.CanPassPR ? canPassPRIcon : cannotPassPRIcon;


                        nowLevelNode.DestinationReceivesPR = link.DestinationReceivesPR;
                        // Three-way icon choice: true gives a green tick, false a red X, and null
                        // the gray question mark.
                        if (link.DestinationReceivesPR.HasValue) {
                            if (link.DestinationReceivesPR.Value == true) {
                                nowLevelNode.DestinationReceivesPRImg = dstReceivesYesPRIcon;
                            } else {
                                nowLevelNode.DestinationReceivesPRImg = dstReceivesNotPRIcon;
                            }
                        } else {
                            nowLevelNode.DestinationReceivesPRImg = dstReceivesPrUnknownIcon;
                        }

                        nowLevelNode.DestinationWastesPR = link.DestinationWastesPR;
                        // For wasting PR the meaning is reversed: true gives a red X, false a
                        // blank icon, and null the question mark.
                        if (link.DestinationWastesPR.HasValue) {
                            if (link.DestinationWastesPR.Value == true) {
                                nowLevelNode.DestinationWastesPRImg = dstWastesYesPRIcon;
                            } else {
                                nowLevelNode.DestinationWastesPRImg = dstWastesNotPRIcon;
                            }
                        } else {
                            nowLevelNode.DestinationWastesPRImg = dstWastesPrUnknownIcon;
                        }

                        nowLevelNode.Title = link.Title;


                        nowLevelNode.MyIsLeaf = true;

                        firstLevelNode.Nodes.Add(nowLevelNode);
                    }
                }
            }

            // Final Evaluate after all groups; it is not reached when the build stops early.
            ProgressionEventArgs finalEvt = tickAdvancer.Evaluate();
            if (finalEvt != null) {
                OnPercentageChanged(finalEvt);
            }

            // Marks the build finished, which also mutes any later progress events.
            Stopped = true;
        }


        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        /// <summary>
        /// Raises nothing once Stopped is set, so a stopped or finished build no longer moves the
        /// progress display.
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
