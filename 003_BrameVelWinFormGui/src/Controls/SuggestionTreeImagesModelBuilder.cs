/*
 * Fills a TreeModel from images grouped by key. Each group gets one parent node, larger groups
 * first, with one leaf per image beneath it. Progress is reported through PercentageChanged using
 * a ProgressiveLauncher sized by the precomputed total. Stop makes the build return at the next
 * group or image. Stopped is set again when a build completes, which also silences any further
 * progress events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Aga.Controls.Tree;
using BrameVel.BL;
using BrameVel.BL.Descriptors;
using BrameVel.WinFormGui.Images;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls
{
    public class SuggestionTreeImagesModelBuilder
    {
        #region - Properties -
        public bool Stopped { get; set; }
        #endregion

        #region - Methods -
        public void Stop()
        {
            Stopped = true;
        }

        /// <summary>
        /// Labels are cut at the first of these characters, so each group shows a single line.
        /// </summary>
        private static char[] newLineMarker = new[] { '\r', '\n' };
        private const int maxKeyLength = 2046;

        private static Image emptyImage = new Bitmap(16, 16);
        private static Image greenTick = ImgResources._112_Tick_Green_16x16_72;
        private static Image redX = ImgResources.delete_16x;
        private static Image grayedQuestion = ImgResources.question_mark_gray_16;

        #region - Build -


        public Func<string> EmptyTextFunc { get; set; }
        public Func<string, string> LabelFunc;

        public void Start(TreeModel model, Dictionary<string, List<ImgDescriptor>> dic, int preComputedTotal, Func<ImgDescriptor, string> subColTextFunc)
        {
            // Resetting Stopped lets the same builder be started again after a Stop or a finished
            // build.
            Stopped = false;
            var progressiveLauncher = new ProgressiveLauncher(preComputedTotal);

            // Largest groups come first, and ties are ordered by key; for example, counts a=3,
            // b=5, c=3 give the order b, a, c.
            foreach (var key in dic.Keys.OrderByDescending(x => dic[x].Count).ThenBy(x => x))
            {
                if (Stopped) { return; }
                var value = dic[key];
                // Sorts the caller's list in place by source page URI, so the children of a group
                // appear grouped by page.
                value.Sort((x, y) => x.SourceUrl.AbsoluteUri.CompareTo(y.SourceUrl.AbsoluteUri));
                var parentNode = new SuggNodeImage();
                model.Root.Nodes.Add(parentNode);
                // The parent's Tag holds the whole list, while each child's Tag holds its own
                // descriptor.
                parentNode.Tag = value;

                var key1 = key;
                if (LabelFunc != null)
                {
                    key1 = LabelFunc(key);
                }
                // The label is built in this order: LabelFunc, then EmptyTextFunc for an empty
                // result, then the 2046-character cap, then the cut at the first line break.
                if (string.IsNullOrEmpty(key1) && EmptyTextFunc != null)
                {
                    key1 = EmptyTextFunc();
                }
                if (key1.Length > maxKeyLength)
                {
                    key1 = key1.Substring(0, maxKeyLength);
                }
                var indexNewLine = key1.IndexOfAny(newLineMarker);
                if (indexNewLine >= 0)
                {
                    key1 = key1.Substring(0, indexNewLine);
                }
                // For example, 7 images labelled "logo" give "(07) logo", and 123 images give
                // "(123) logo".
                parentNode.Text = string.Format(CultureInfo.InvariantCulture, "({0:00}) {1}", value.Count, key1);

                //truncate long lists
                int LIMIT = 10000;
                int j = 0;
                foreach (var imgDesc in value)
                {
                    if (Stopped)
                    {
                        return;
                    }

                    // Past 10000 children, a single dummy leaf summarises the rest. For example,
                    // 10250 images give 10000 leaves plus a note for 250, and progress advances by
                    // those 250 at once.
                    if (j >= LIMIT)
                    {
                        var otherNode = new SuggNodeImage();
                        otherNode.IsDummy = true;
                        var others = value.Count - LIMIT;
                        otherNode.Text = string.Format(CultureInfo.CurrentCulture, Strings.SuggestionTreeImages_ThereAreOtherImages, others);
                        otherNode.MyIsLeaf = true;
                        parentNode.Nodes.Add(otherNode);
                        var progressionEventrags1 = progressiveLauncher.Evaluate(others);
                        if (progressionEventrags1 == null)
                        {
                            break;
                        }
                        OnPercentageChanged(progressionEventrags1);
                        break;
                    }
                    var progressionEventrags = progressiveLauncher.Evaluate();
                    if (progressionEventrags != null)
                    {
                        OnPercentageChanged(progressionEventrags);
                    }
                    //concrete node
                    var node = new SuggNodeImage();
                    node.Tag = imgDesc;
                    var text = subColTextFunc != null ? subColTextFunc(imgDesc) : imgDesc.SourceUrl.ToString();
                    // j counts from 01, so the first child reads "01 " followed by the sub-column
                    // text or the page URL.
                    node.Text = string.Format(CultureInfo.InvariantCulture, "{0:00} {1}", ++j, text);
                    node.PageUrl = imgDesc.SourceUrl;
                    node.ImageUrl = imgDesc.Url;
                    node.AltText = imgDesc.Alt;
                    node.Title = imgDesc.Title;
                    node.Width = imgDesc.Width;
                    node.Height = imgDesc.Height;

                    node.MyIsLeaf = true;
                    parentNode.Nodes.Add(node);
                }
            }
            // A final progress evaluation after all groups, made before Stopped is set and mutes
            // events.
            var progressionEventArgs = progressiveLauncher.Evaluate();
            if (progressionEventArgs != null)
            {
                OnPercentageChanged(progressionEventArgs);
            }
            Stopped = true;
        }

        public event EventHandler<ProgressionEventArgs> PercentageChanged;

        protected virtual void OnPercentageChanged(ProgressionEventArgs e)
        {
            // Progress is dropped once Stopped is set, so no event follows a Stop or the end of a
            // build.
            if (Stopped) { return; }
            var handler = PercentageChanged;
            if (handler != null) handler(this, e);
        }
        #endregion - Build -

        #endregion
    }
}
