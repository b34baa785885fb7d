/*
 * Builds a group of five grid columns for page traffic figures: clicks, impressions, CTR and the
 * two average positions. Every property has a private setter, so the static factory is the only
 * place the group is filled. Each column comes from GridColumnsExtender.CreateColumn, which is
 * given an internal name, a localized header and a format string.
 */
using System.Windows.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.BwtSearchTraffic
{
    public class BwtColumnGroupW : IBwtColumnGroupW
    {
        /// <summary>
        /// Internal column names passed to CreateColumn. They are kept apart from the localized
        /// header strings.
        /// </summary>
        const string colNameBwtClicks = "colNameBwtClicks";
        const string colNameBwtImpressions = "colNameBwtImpressions";
        const string colNameBwtCTR = "colNameBwtCTR";
        const string colNameBwtAvgClickPosition = "colNameBwtAvgClickPosition";
        const string colNameBwtAvgImpressionPosition = "colNameBwtAvgImpressionPosition";

        #region IGroupColumn Members

        public DataGridViewColumn Clicks { get; private set; }
        public DataGridViewColumn Impressions { get; private set; }
        public DataGridViewColumn CTR { get; private set; }
        public DataGridViewColumn AvgClickPosition { get; private set; }
        public DataGridViewColumn AvgImpressionPosition { get; private set; }

        #endregion

        /// <summary>
        /// The format strings are .NET numeric codes. N0 is a whole number with group separators,
        /// so 1234 becomes 1,234. P2 is a percentage with two decimals, so 0.0345 becomes 3.45 with
        /// a percent sign. N1 keeps one decimal, so 2.37 becomes 2.4.
        /// </summary>
        public static IBwtColumnGroupW CreateBwtTrafficColumn(DataGridView grid)
        {
            return new BwtColumnGroupW
            {
                Clicks = GridColumnsExtender.CreateColumn(colNameBwtClicks, Strings.BwtClicks, "N0"),
                Impressions = GridColumnsExtender.CreateColumn(colNameBwtImpressions, Strings.BwtImpressions, "N0"),
                CTR = GridColumnsExtender.CreateColumn(colNameBwtCTR, Strings.BwtCTR, "P2"),
                AvgClickPosition = GridColumnsExtender.CreateColumn(colNameBwtAvgClickPosition, Strings.BwtAvgClickPosition, "N1"),
                AvgImpressionPosition = GridColumnsExtender.CreateColumn(colNameBwtAvgImpressionPosition, Strings.BwtAvgImpressionPosition, "N1")
            };
        }
    }
}
