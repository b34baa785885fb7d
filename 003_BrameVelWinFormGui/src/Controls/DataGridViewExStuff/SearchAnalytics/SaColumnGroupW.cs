/*
 * Defines the group of four search analytics columns: clicks, impressions, CTR and position. Each
 * column is built by GridColumnsExtender.CreateColumn with a localized header and a format string.
 * The private setters are filled only by the factory.
 */
using System.Windows.Forms;
using BrameVel.BL.GWT;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.SearchAnalytics
{
    public class SaColumnGroupW : ISaColumnGroupW
    {
        const string colNameGwtClicks = "colNameGwtClicks";
        const string colNameGwtImpressions = "colNameGwtImpressions";
        const string colNameGwtCTR = "colNameGwtCTR";
        const string colNameGwtPosition = "colNameGwtPosition";

        #region ISaColumnGroup Members

        public DataGridViewColumn Clicks { get; private set; }

        public DataGridViewColumn Impressions { get; private set; }

        public DataGridViewColumn CTR { get; private set; }

        public DataGridViewColumn Position { get; private set; }

        #endregion

        public static ISaColumnGroupW CreateGSearchAnalyticsColumns(DataGridView grid)
        {
            // A null result means the grid already has the clicks column. The other three names
            // are not checked.
            if (GridColumnsExtender.FindColumnByName(grid, colNameGwtClicks) != null)
            {
                return null;
            }

            // CTR uses P2, so a stored ratio of 0.125 is shown as 12.50 with a percent sign.
            // Position uses N1, so 3.46 is shown as 3.5.
            return new SaColumnGroupW
                       {
                           Clicks = GridColumnsExtender.CreateColumn(colNameGwtClicks, Strings.GwtSearchAnalyticsClicks, "N0"),
                           Impressions = GridColumnsExtender.CreateColumn(colNameGwtImpressions, Strings.GwtSearchAnalyticsImpressions, "N0"),
                           CTR = GridColumnsExtender.CreateColumn(colNameGwtCTR, Strings.GwtSearchAnalyticsCTR, "P2"),
                           Position = GridColumnsExtender.CreateColumn(colNameGwtPosition, Strings.GwtSearchAnalyticsPosition, "N1")
                       };
        }
    }
}
