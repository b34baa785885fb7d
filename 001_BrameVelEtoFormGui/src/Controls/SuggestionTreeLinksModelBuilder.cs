/*
 * Builds a two-level Eto tree-grid model of link suggestions. Each dictionary key becomes a folder
 * row, and its link descriptors become leaf rows with columns for key length, word count, URLs,
 * anchor text, link type, title and several link-attribute icons. Start fills the model in one
 * call and raises PercentageChanged per processed leaf and once at the end. Stop sets the shared
 * Stopped flag, which ends the build at the next key or leaf and silences further events. Boolean
 * and nullable link flags are translated into shared static bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrameVel.BL;
using BrameVel.Spider.Links;
using Eto.Forms;
using Eto.Drawing;
using Eto;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Controls
{
    public class SuggestionTreeLinksModelBuilder
    {
        public event EventHandler<BL.ProgressionEventArgs> PercentageChanged;
        const int maxKeyLength = 2046;
        private static char[] newLineMarker = new char[] { '\r' /*CR*/, '\n'/*LF*/ };

        private static Bitmap folderImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Folder.png");
        private static Bitmap pageImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Web_HTML.png");
        private static Bitmap emptyImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_blank.png");
        private static Bitmap greenTick = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Tick_Green.png");
        private static Bitmap redX = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Delete.png");
        private static Bitmap grayedQuestion = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_question_mark_gray.png");
        private static Bitmap nofollowIcon = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_NoFollow.png");
        /// <summary>
        /// These aliases reuse bitmaps declared above. Static initializers run in textual order, so
        /// they must stay after the fields they copy or they would read null.
        /// </summary>
        private static Bitmap followIcon = emptyImage;
        /// <summary>
        /// Can-pass column: green tick when the link can pass PR, otherwise the no-follow icon.
        /// </summary>
        private static Bitmap canPassPRIcon = greenTick;
        private static Bitmap cannotPassPRIcon = nofollowIcon;
        /// <summary>
        /// Received-PR column icons: true gives a green tick, false a red X, unknown a gray
        /// question mark.
        /// </summary>
        private static Bitmap dstReceivesYesPRIcon = greenTick;
        private static Bitmap dstReceivesNotPRIcon = redX;
        private static Bitmap dstReceivesPrUnknownIcon = grayedQuestion;
        /// <summary>
        /// Wasted-PR column icons reverse the meaning: true gives a red X, false a blank, unknown a
        /// gray question mark.
        /// </summary>
        private static Bitmap dstWastesYesPRIcon = redX;
        private static Bitmap dstWastesNotPRIcon = emptyImage;
        private static Bitmap dstWastesPrUnknownIcon = grayedQuestion;

        /// <summary>
        /// Checked before each key and each leaf; Start clears it on entry and sets it again on
        /// normal completion.
        /// </summary>
        public bool Stopped { get; set; }
        public void Stop()
        {
            Stopped = true;
        }

        public Func<string> EmptyTextFunc { get; set; }

        /// <summary>
        /// Appends one folder row per key to model, each with up to 10000 leaf rows.
        /// preComputedTotal is handed to the progress tracker as its total.
        /// </summary>
        public void Start(TreeGridItemCollection model, Dictionary<string,List<LinkDescriptor>> dic, int preComputedTotal)
        {
            Stopped = false;
            var progress = new ProgressiveLauncher(preComputedTotal);
            // Keys are ordered by descriptor count, largest first, then by key text, so counts 5,
            // 3, 3 for keys "c", "a", "b" give c, a, b.
            foreach (string key in new List<string>(dic.Keys).OrderByDescending(x => dic[x].Count).ThenBy(x => x))
            {
                if (Stopped) return;
                var list = dic[key];
                // Sorts the caller's list in place by source URI, which sets the leaf numbering.
                list.Sort((x, y) => x.SourceUrl.AbsoluteUri.CompareTo(y.SourceUrl.AbsoluteUri));
                var item = new SuggNodeLink() { Tag = list };
                string keyText = key;
                // LabelFunc maps the key, EmptyTextFunc fills an empty label, then the label is
                // capped at maxKeyLength and cut at the first CR or LF.
                if (LabelFunc != null) keyText = LabelFunc(key);
                if (String.IsNullOrEmpty(keyText) && EmptyTextFunc != null)
                    keyText = EmptyTextFunc();
                if (keyText.Length > maxKeyLength)
                    keyText = keyText.Substring(0, maxKeyLength);
                int newlineIndex = keyText.IndexOfAny(newLineMarker);
                if (newlineIndex >= 0)
                    keyText = keyText.Substring(0, newlineIndex);
                item.Image = folderImage;
                // Two-digit padded count, e.g. 7 links give "(07) label".
                item.Text = string.Format(CultureInfo.InvariantCulture, "({0:00}) {1}", list.Count, keyText);
                // Measured on the raw key, not the displayed label, so a label shortened by
                // LabelFunc or by the newline cut still reports the key's full length.
                item.TopItemChars = key.Length;
                // Words are counted only when ShowTopItemWords is set; otherwise TopItemWords
                // keeps its default, and the leaves copy that same value.
                if (ShowTopItemWords)
                    item.TopItemWords = BL.HtmlSuggestions.CalculateWordsCount(key);

                // set the values in the same order as defined by Colums (0..n)
                item.Values = new object[] { item.Image,
                                            item.Text,
                                            item.TopItemChars,
                                            item.TopItemWords,
                                            item.SourceUrl != null ? item.SourceUrl.ToString() : string.Empty,
                                            item.DestinationUrl != null ? item.DestinationUrl.ToString() : string.Empty,
                                            item.AnchorText != null ? item.AnchorText : string.Empty,
                                            item.CanPassPRImg,
                                            item.DestinationReceivesPRImg,
                                            item.DestinationWastesPRImg,
                                            item.LinkType,
                                            item.NoFollowImg,
                                            item.Title != null ? item.Title : string.Empty
                                            };
                model.Add(item);
                // Per-folder cap on leaf rows; the first leaf past it is replaced by one dummy row
                // and the loop ends.
                const int maxSubItems = 10000;
                int itemsAdded = 0;
                foreach (LinkDescriptor linkDescriptor in list)
                {
                    if (Stopped) return;
                    if (itemsAdded >= maxSubItems)
                    {
                        var sub = new SuggNodeLink() { IsDummy = true };
                        // Count of links not shown, e.g. 10250 in the list gives 250.
                        int nr = list.Count - maxSubItems;
                        sub.Image = pageImage;
                        sub.Text = string.Format(CultureInfo.CurrentCulture, Strings.SuggestionTreeLinks_ThereAreOtherLinks, nr);
                        sub.MyIsLeaf = true;
                        // The dummy row's data columns are empty strings, with null in the four
                        // icon columns.
                        sub.Values = new object[]{sub.Image,
                            sub.Text,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            null,
                            null,
                            null,
                            string.Empty,
                            null,
                            string.Empty,
                        };
                        item.Children.Add(sub);
                        // The loop ends either way; an event is raised first only if the tracker
                        // returns one.
                        var ev = progress.Evaluate(nr); if (ev == null) break; OnPercentageChanged(ev); break;
                    }
                    {
                        // One progress evaluation per leaf, before the leaf is built.
                        var ev = progress.Evaluate();
                        if (ev != null) OnPercentageChanged(ev);
                    }

                    var subItem = new SuggNodeLink() { Tag = linkDescriptor };
                    subItem.Image = pageImage;
                    // Leaves are numbered from 1 with two-digit padding and captioned with the
                    // source URL, e.g. "01 " followed by the URL.
                    subItem.Text = string.Format(CultureInfo.InvariantCulture, "{0:00} {1}", ++itemsAdded,
                        linkDescriptor.SourceUrl.ToString());
                    // Leaves repeat the folder's key length and word count.
                    subItem.TopItemChars = key.Length;
                    subItem.TopItemWords = item.TopItemWords;
                    subItem.SourceUrl = linkDescriptor.SourceUrl;
                    subItem.DestinationUrl = linkDescriptor.Url;
                    subItem.AnchorText = linkDescriptor.AnchorText;
                    subItem.LinkType = linkDescriptor.LinkType;
                    subItem.NoFollow = linkDescriptor.NoFollow;
                    // No-follow links get the no-follow icon; followed links get the blank image.
                    subItem.NoFollowImg = linkDescriptor.NoFollow ? nofollowIcon : followIcon;
                    subItem.CanPassPR = linkDescriptor.CanPassPR;
                    subItem.CanPassPRImg = linkDescriptor.CanPassPR ? canPassPRIcon : cannotPassPRIcon;
                    subItem.DestinationReceivesPR = linkDescriptor.DestinationReceivesPR;
                    // The nullable flag maps to three icons. HasValue separates the unknown case
                    // first, since reading Value on a null nullable throws.
                    if(linkDescriptor.DestinationReceivesPR.HasValue)
                    {
                        if(linkDescriptor.DestinationReceivesPR.Value)
                        {
                            subItem.DestinationReceivesPRImg = dstReceivesYesPRIcon;
                        }
                        else
                        {
                            subItem.DestinationReceivesPRImg = dstReceivesNotPRIcon;
                        }
                    } 
                    else
                    {
                        subItem.DestinationReceivesPRImg = dstReceivesPrUnknownIcon;
                    }
                    subItem.DestinationWastesPR = linkDescriptor.DestinationWastesPR;
                    // Same three-way choice as the received-PR column, with the true and false
                    // icons swapped.
                    if (linkDescriptor.DestinationWastesPR.HasValue)
                    {
                        if (linkDescriptor.DestinationWastesPR.Value)
                        {
                            subItem.DestinationWastesPRImg = dstWastesYesPRIcon;
                        }
                        else
                        {
                            subItem.DestinationWastesPRImg = dstWastesNotPRIcon;
                        }
                    }
                    else
                    {
                        subItem.DestinationWastesPRImg = dstWastesPrUnknownIcon;
                    }
                    subItem.Title = linkDescriptor.Title;
                    // The Values row below calls ToString directly on SourceUrl and
                    // DestinationUrl, so each descriptor needs both URLs; anchor text and title go
                    // in as they are, null included.
                    subItem.MyIsLeaf = true;
                    // set the values in the same order as defined by Colums (0..n)
                    subItem.Values = new object[] {
                        subItem.Image,
                        subItem.Text,
                        subItem.TopItemChars,
                        subItem.TopItemWords,
                        subItem.SourceUrl.ToString(),
                        subItem.DestinationUrl.ToString(),
                        subItem.AnchorText,
                        subItem.CanPassPRImg,
                        subItem.DestinationReceivesPRImg,
                        subItem.DestinationWastesPRImg,
                        subItem.LinkType,
                        subItem.NoFollowImg,
                        subItem.Title,
                    };
                    item.Children.Add(subItem);
                }
            }
            {
                // Final evaluation after all keys; it must come before Stopped is set, or
                // OnPercentageChanged would drop it.
                BL.ProgressionEventArgs ev = progress.Evaluate();
                if (ev != null) OnPercentageChanged(ev);
            }
            Stopped = true;
        }

        protected virtual void OnPercentageChanged(ProgressionEventArgs e)
        {
            // No events after Stop or after the build completes.
            if (Stopped) return;
            // A local copy keeps the null check and the call on the same delegate if a handler is
            // removed meanwhile.
            EventHandler<BL.ProgressionEventArgs> handler = PercentageChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Optional key-to-label mapping; when null the key itself is shown.
        /// </summary>
        public Func<string, string> LabelFunc;

        /// <summary>
        /// Enables the per-key word count, read once per folder during Start.
        /// </summary>
        public bool ShowTopItemWords { get; set; }

    }
}
