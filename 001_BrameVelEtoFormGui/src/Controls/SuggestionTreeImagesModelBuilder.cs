/*
 * Builds a two-level Eto tree-grid model of image suggestions. Each dictionary key becomes a
 * folder row, and the image descriptors under that key become its leaf rows. Start does the whole
 * build in one call and raises PercentageChanged as leaves are processed and once more at the end.
 * Stop sets the shared Stopped flag, which Start checks before every key and every leaf and which
 * also silences further progress events. LabelFunc and EmptyTextFunc can reshape a key's label
 * before it is trimmed for display.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrameVel.BL;
using BrameVel.BL.Descriptors;
using Eto.Forms;
using Eto.Drawing;
using Eto;
using BrameVel.WinFormGui.Resources;


namespace BrameVel.EtoFormGui.Controls
{
    public class SuggestionTreeImagesModelBuilder
    {
        /// <summary>
        /// Raised with each non-null result of the progress tracker during Start; no longer raised
        /// once Stopped is set.
        /// </summary>
        public event EventHandler<BL.ProgressionEventArgs> PercentageChanged;
        /// <summary>
        /// Upper bound in characters for a folder label; longer labels are truncated before being
        /// cut at their first line break.
        /// </summary>
        const int maxKeyLength = 2046;
        private static char[] newLineMarker = new char[] { '\r' /*CR*/, '\n'/*LF*/ };

        /// <summary>
        /// Loaded once per type and shared by every node built: folder rows use this image and leaf
        /// rows the next.
        /// </summary>
        private static Bitmap folderImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Folder.png");
        private static Bitmap pageImage = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_EmptyDocument.png");

        /// <summary>
        /// Checked before each key and each leaf. Start clears it on entry and sets it again on
        /// normal completion, so it is true both after Stop and after a finished build.
        /// </summary>
        public bool Stopped { get; set; }
        public void Stop()
        {
            Stopped = true;
        }

        public Func<string> EmptyTextFunc { get; set; }

        public void Start(TreeGridItemCollection model, Dictionary<string, List<ImgDescriptor>> dic, int preComputedTotal, Func<ImgDescriptor, String> subColTextFunc)
        {
            Stopped = false;
            var progress = new ProgressiveLauncher(preComputedTotal);
            // Keys are copied and ordered by descriptor count, largest first, with ties broken by
            // the key text. So "c" with 5 items, then "a" and "b" with 3 each, comes out as c, a,
            // b.
            foreach (string key in new List<string>(dic.Keys).OrderByDescending(x => dic[x].Count).ThenBy(x => x))
            {
                if (Stopped) return;
                var list = dic[key];
                // Sorts the caller's list in place by the source page's absolute URI, which also
                // fixes the numbering of the leaf rows.
                list.Sort((x, y) => x.SourceUrl.AbsoluteUri.CompareTo(y.SourceUrl.AbsoluteUri));
                var item = new SuggNodeImage() { Tag = list };
                string keyText = key;
                // The label is built in order: LabelFunc maps the key, EmptyTextFunc replaces an
                // empty result, the text is capped at maxKeyLength, then it is cut at the first CR
                // or LF, so "Logo\r\nHeader" shows as "Logo".
                if (LabelFunc != null) keyText = LabelFunc(key);
                if (String.IsNullOrEmpty(keyText) && EmptyTextFunc != null)
                    keyText = EmptyTextFunc();
                if (keyText.Length > maxKeyLength)
                    keyText = keyText.Substring(0, maxKeyLength);
                int newlineIndex = keyText.IndexOfAny(newLineMarker);
                if (newlineIndex >= 0)
                    keyText = keyText.Substring(0, newlineIndex);
                item.Image = folderImage;
                // The count is padded to at least two digits, so 7 descriptors give "(07) Logo"
                // and 123 give "(123) Logo".
                item.Text = string.Format(CultureInfo.InvariantCulture, "({0:00}) {1}", list.Count, keyText);
                // set the values in the same order as defined by Colums (0..n)
                item.Values = new object[] { item.Image,
                                            item.Text,
                                            item.PageUrl != null ? item.PageUrl.ToString() : string.Empty,
                                            item.ImageUrl != null ? item.ImageUrl.ToString() : string.Empty,
                                            item.AltText != null ? item.AltText : string.Empty,
                                            item.Title != null ? item.Title : string.Empty,
                                            item.Width != null ? item.Width.ToString() : string.Empty,
                                            item.Height != null ? item.Height.ToString() : string.Empty
                                            };
                model.Add(item);
                // Caps leaf rows per folder: once 10000 leaves are added, one dummy leaf reports
                // the remainder and the loop ends.
                const int maxSubItems = 10000;
                int itemsAdded = 0;
                foreach (ImgDescriptor descriptor in list)
                {
                    if (Stopped) return;
                    if (itemsAdded >= maxSubItems)
                    {
                        var sub = new SuggNodeImage() { IsDummy = true };
                        // Number of descriptors left out, e.g. a list of 10250 gives 250; it is
                        // also passed to progress.Evaluate for the skipped items.
                        int nr = list.Count - maxSubItems;
                        sub.Image = pageImage;
                        sub.Text = string.Format(CultureInfo.CurrentCulture, Strings.SuggestionTreeImages_ThereAreOtherImages, nr);
                        sub.MyIsLeaf = true;
                        sub.Values = new object[] {  item.Image,
                                            item.Text,
                                            string.Empty,
                                            string.Empty,
                                            string.Empty,
                                            string.Empty,
                                            string.Empty,
                                            string.Empty
                                            };
                        item.Children.Add(sub);
                        // The loop ends here either way; a progress event is raised first only
                        // when the tracker returns one.
                        var ev = progress.Evaluate(nr); if (ev == null) break; OnPercentageChanged(ev); break;
                    }

                    {
                        // Progress is evaluated once per leaf before the leaf is built; a null
                        // result raises no event.
                        var ev = progress.Evaluate();
                        if (ev != null) OnPercentageChanged(ev);
                    }
                    var subItem = new SuggNodeImage() { Tag = descriptor };
                    subItem.Image = pageImage;
                    // subColTextFunc chooses the leaf caption; without it the source page URL is
                    // shown.
                    string text = subColTextFunc != null ? subColTextFunc(descriptor) : descriptor.SourceUrl.ToString();
                    // The pre-increment numbers leaves from 1 in sorted order, padded to two
                    // digits, so the first leaf reads "01 " followed by its caption.
                    subItem.Text = string.Format(CultureInfo.InvariantCulture, "{0:00} {1}", ++itemsAdded, text);
                    subItem.PageUrl = descriptor.SourceUrl;
                    subItem.ImageUrl = descriptor.Url;
                    subItem.AltText = descriptor.Alt;
                    subItem.Title = descriptor.Title;
                    subItem.Width = descriptor.Width;
                    subItem.Height = descriptor.Height;
                    subItem.MyIsLeaf = true;
                    // set the values in the same order as defined by Colums (0..n)
                    subItem.Values = new object[] { subItem.Image,
                                            subItem.Text,
                                            subItem.PageUrl != null ? subItem.PageUrl.ToString() : string.Empty,
                                            subItem.ImageUrl != null ? subItem.ImageUrl.ToString() : string.Empty,
                                            subItem.AltText != null ? subItem.AltText : string.Empty,
                                            subItem.Title != null ? subItem.Title : string.Empty,
                                            subItem.Width != null ? subItem.Width.ToString() : string.Empty,
                                            subItem.Height != null ? subItem.Height.ToString() : string.Empty
                                            };
                    item.Children.Add(subItem);
                }
            }
            {
                // Final progress evaluation after all keys. It must run before Stopped is set
                // below, because OnPercentageChanged drops events once Stopped is true.
                BL.ProgressionEventArgs ev = progress.Evaluate();
                if (ev != null) OnPercentageChanged(ev);
            }
            Stopped = true;
        }

        protected virtual void OnPercentageChanged(ProgressionEventArgs e)
        {
            // Suppresses events after Stop and after Start has finished.
            if (Stopped) return;
            // Copying the delegate to a local keeps the null check and the call on the same value
            // even if a handler is removed in between.
            EventHandler<BL.ProgressionEventArgs> handler = PercentageChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Optional mapping from a raw key to its folder label; when null, the key itself is used.
        /// </summary>
        public Func<string, string> LabelFunc;
    }
}
