using System.Globalization;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.EditionMediators
{
    /// <summary>
    /// The free edition, in which the program runs without a valid subscription: the features of
    /// Professional, but crawls of at most 500 URLs and exported reports marked as drafts.
    /// </summary>
    internal class CommunityEditionMediator : ProEditionMediator
    {
        #region Public properties
        public override int MaxUrlNumber { get { return 500; } }
        public override int DefaultUrlNumber { get { return 500; } }

        public override bool ReportsExportedAsDraft { get { return true; } }

        public override string ProductNameWithEdition { get { if (ProductName.Trim().Length == 0) return ""; return string.Format(CultureInfo.InvariantCulture, "{0} {1}", ProductName, Strings.CommunityEdition); } }
        public override string Edition { get { return Strings.CommunityEdition; } }

        public override AppServiceReference.Edition EditionEnum { get { return AppServiceReference.Edition.Community; } }
        #endregion
    }
}
