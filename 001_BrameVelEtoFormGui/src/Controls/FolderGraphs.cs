/*
 * Draws a pie chart of how a folder's size splits among its subfolders and its own files.
 * SetContent stores the folder and redraws the chart, GetTopItems picks up to four slices and
 * folds the smaller ones into an others entry, and AddSlice labels each slice with its size and
 * its share of the folder total.
 */
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.BL;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.Spider.Folder;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.Tools;


namespace BrameVel.EtoFormGui.Controls
{
    public class FolderGraphs : Panel
    {
        /// <summary>
        /// Slice colours, cycled by GetColor; at most four slices are built, so each slice gets its
        /// own colour.
        /// </summary>
        private static Color[] colors = new Color[] { Colors.Gray, Colors.LightGrey, Colors.Green, Colors.LightGreen };
        private FolderDescriptor folder;
        private PieChartViewer zgc;
        
        public FolderGraphs()
        {
            InitializeComponent();
        }

        public void SetContent(FolderDescriptor folder)
        {
            this.folder = folder;
            GraphBreakDown(this.folder, zgc);
        }

        private static void GraphBreakDown(FolderDescriptor folder, PieChartViewer zgc)
        {
            zgc.Visible = true;
            zgc.Clear();
            // A missing or empty folder still calls Refresh, so the cleared chart replaces any
            // earlier pie.
            if (folder == null || folder.TotalBytesSize == 0)
            {
                zgc.Refresh();
                return;
            }

            const int top = 4;
            var topItems = GetTopItems(folder, top);
            for (int i = 0; i < topItems.Count; i++)
            {
                var tmp = topItems[i];
                AddSlice(zgc, tmp.TotalBytesSize, GetColor(i), tmp.Name, folder.TotalBytesSize);
            }

            zgc.Refresh();
        }

        private static Color GetColor(int i)
        {
            int index = i % colors.Length;
            return colors[index];
        }

        private static List<FolderDescriptor> GetTopItems(FolderDescriptor folder, int top)
        {
            var tmp = new List<FolderDescriptor>(folder.SubFolders);
            // Bytes held directly in the folder compete as one extra entry alongside the
            // subfolders.
            var localFiles = new FolderDescriptor(string.Empty, null) { Name = Strings.FolderGraphsLocalFiles, TotalBytesSize = folder.LocalBytesSize };
            tmp.Add(localFiles);

            var sorted = tmp.OrderByDescending(x => x.TotalBytesSize).ToList();
            // With more than top entries, the largest top - 1 are kept and the rest are summed;
            // sizes 50, 40, 30, 20, 10, 5 give 50, 40, 30 and others 35.
            if (sorted.Count > top)
            {
                var result = new List<FolderDescriptor>();
                for (int i = 0; i < top - 1; i++)
                {
                    result.Add(sorted[i]);
                }

                int othersTotal = 0;
                // This loop runs to the last sorted entry, so every remaining entry is counted in
                // the others total.
                for (int i = top - 1; i < sorted.Count; i++)
                {
                    othersTotal += sorted[i].TotalBytesSize;
                }

                var other = new FolderDescriptor(string.Empty, null) { Name = Strings.FolderGraphsOthers, TotalBytesSize = othersTotal };
                result.Add(other);
                return result;
            }
            else
            {
                return sorted;
            }
        }

        private static void AddSlice(PieChartViewer zgc, int value, Color color, string label, int total)
        {
            // Entries with no bytes, such as a folder with no local files, get no slice.
            if (value <= 0)
                return;

            var perc = SuggestionsHelper.GetPerc(value, total);
            var labelFinal = WinFormGui.Tools.PropertyWindowModels.FolderDescriptorViewModel.GetDecodedBeautifiedName(label);
            // The % format multiplies perc by 100, so 0.25 reads as 25%.
            var final = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1} ({2:0.##%})", labelFinal, value, perc);

            zgc.AddPieSlice(value, color, final);
        }


        /// <summary>
        /// zgc is created here, so this must run before SetContent; the chart is stretched to fill
        /// the panel.
        /// </summary>
        private void InitializeComponent()
        {
            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Items = { new StackLayoutItem(zgc = new PieChartViewer(true)
                {
                    MinDistanceFromBorder = 90
                }, true) },
            };
        }
    }
}
