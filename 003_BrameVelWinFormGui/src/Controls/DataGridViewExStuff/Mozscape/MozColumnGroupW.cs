/*
 * Defines the group of four link metric columns: domain authority, page authority, links and
 * external equity links. Each one is made by GridColumnsExtender.CreateColumn with a localized
 * header and the whole-number format N0. The private setters are set only by the factory.
 */
using System.Windows.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Controls.DataGridViewExStuff.Mozscape
{
    public class MozColumnGroupW : IMozColumnGroupW
    {
        const string colNameMozDomainAuthority = "colNameMozDomainAuthority";
        const string colNameMozPageAuthority = "colNameMozPageAuthority";
        const string colNameMozLinks = "colNameMozLinks";
        const string colNameMozExternalEquityLinks = "colNameMozExternalEquityLinks";

        #region IMozColumnGroup Members

        public DataGridViewColumn DomainAuthority { get; private set; }
        public DataGridViewColumn PageAuthority { get; private set; }
        public DataGridViewColumn Links { get; private set; }
        public DataGridViewColumn ExternalEquityLinks { get; private set; }

        #endregion

        public static IMozColumnGroupW CreateMozscapeColumns(DataGridView grid)
        {
            // The factory returns null instead of a group when the grid already holds the domain
            // authority column, so callers must check for null. Only that one name is tested; the
            // other three column names are not looked up.
            if (GridColumnsExtender.FindColumnByName(grid, colNameMozDomainAuthority) != null)
            {
                return null;
            }

            return new MozColumnGroupW
                       {
                           DomainAuthority = GridColumnsExtender.CreateColumn(colNameMozDomainAuthority, Strings.MozscapeDomainAuthority, "N0"),
                           PageAuthority = GridColumnsExtender.CreateColumn(colNameMozPageAuthority, Strings.MozscapePageAuthority, "N0"),
                           Links = GridColumnsExtender.CreateColumn(colNameMozLinks, Strings.MozscapeLinks, "N0"),
                           ExternalEquityLinks = GridColumnsExtender.CreateColumn(colNameMozExternalEquityLinks, Strings.MozscapeExternalEquityLinks, "N0")
                       };
        }
    }
}
