/*
 * Answers the IEditionMediator queries for the professional edition with fixed values. Every
 * capability flag shown is true except the draft-report, watermark, home-page-only screenshot and
 * non-ready-feature flags. Most members are virtual, so another edition can derive from this class
 * and override only what differs. ProTrialEditionMediator keeps every limit and capability and
 * changes only the edition text and enum value. The product name comes from the executing
 * assembly's product attribute and is combined with a localized edition name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.EditionMediators
{
	internal class ProEditionMediator : IEditionMediator
	{
		#region Public properties
		/// <summary>
		/// The maximum and the default URL number are both 150000, while MaxUrlNumberToFetch is
		/// int.MaxValue, the largest value an int can hold.
		/// </summary>
		public virtual int MaxUrlNumber { get { return 150000; } }
		public virtual int DefaultUrlNumber { get { return 150000; } }
		public virtual int MaxUrlNumberToFetch { get { return int.MaxValue; } }

		public virtual bool CanSaveCustomFilters { get { return true; } }
		public virtual bool CanLoadCustomFilters { get { return true; } }
		public virtual bool CanDeleteCustomFilters { get { return true; } }
		public virtual bool CanImportCustomFilters { get { return true; } }
		public virtual bool CanExportCustomFilters { get { return true; } }

		public virtual bool CanSaveExpressions { get { return true; } }
		public virtual bool CanLoadExpressions { get { return true; } }
		public virtual bool CanDeleteExpressions { get { return true; } }
		public virtual bool CanImportExpressions { get { return true; } }
		public virtual bool CanExportExpressions { get { return true; } }

		public virtual bool CanUseHTTPAuth { get { return true; } }

		public virtual bool ReportsExportedAsDraft { get { return false; } }
		public virtual bool ScreenshotsWithWatermark { get { return false; } }
		public virtual bool OnlyHomePageScreenshot { get { return false; } }

		public virtual bool CanCrawlFreeUrlList { get { return true; } }
		public virtual bool CanCrawlMultipleSites { get { return true; } }
		public virtual bool CanCrawlSitemap { get { return true; } }

		public virtual bool CanLaunchUrlSugg { get { return true; } }
		/// <summary>
		/// CanUseUrlSugg, CanUsePerfSugg and CanUseIntSugg are not virtual, so a derived edition
		/// cannot override them and keeps these values.
		/// </summary>
		public bool CanUseUrlSugg { get { return true; } }

		public virtual bool CanLaunchGaSugg { get { return true; } }
		
		public virtual bool CanLaunchPerfSugg { get { return true; } }
		public bool CanUsePerfSugg { get { return true; } }

		public virtual bool CanLaunchReadSugg { get { return true; } }

		public virtual bool CanLaunchIntSugg { get { return true; } }
		public bool CanUseIntSugg { get { return true; } }

		public virtual bool CanUseCustomFilters { get { return true; } }
		public virtual bool CanExtractData { get { return true; } }
		public virtual bool CanLaunchLinksInspector { get { return true; } }
		public virtual bool CanUseLinksInspector { get { return true; } }
		public virtual bool CanLaunchImagesInspector { get { return true; } }
		public virtual bool CanInspectImages { get { return true; } }
		/// <summary>
		/// The suggestion tree and grid limits are int.MaxValue and, like the CanUse flags, are not
		/// virtual.
		/// </summary>
		public int SuggTreeMax1stLevelNodes { get { return int.MaxValue; } }
		public int SuggTreeMax2ndLevelNodes { get { return int.MaxValue; } }
		public int SuggGridMaxGridItems { get { return int.MaxValue; } }

		public virtual bool CanSaveDbInAnotherFolder { get { return true; } }
		public virtual bool CanSaveGridsCustomizations { get { return true; } }
		public virtual bool ShowNonReadyFeatures { get { return false; } }

		public virtual string ProductName
		{
			get
			{
				// Reads the product attribute of the assembly that contains this code, not of the
				// entry assembly. With no attribute the name is empty; otherwise the first
				// attribute found is used.
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
				if (attributes.Length == 0)
					return "";
				return ((AssemblyProductAttribute)attributes[0]).Product;
			}
		}
		/// <summary>
		/// A blank or whitespace-only product name yields an empty string rather than the edition
		/// alone. Otherwise the result is the product name, one space, then the localized edition
		/// text. ProductName is read twice, each time through reflection.
		/// </summary>
		public virtual string ProductNameWithEdition { get { if (ProductName.Trim().Length == 0) return ""; return string.Format(CultureInfo.InvariantCulture, "{0} {1}", ProductName, Strings.ProfessionalEdition); } }
		public virtual string Edition { get { return Strings.ProfessionalEdition; } }

		public virtual AppServiceReference.Edition EditionEnum { get { return AppServiceReference.Edition.Professional; } }

		public virtual bool CanAddGSearchAnalyticsData { get { return true; } }
		public virtual bool CanAddBwtSearchTrafficData { get { return true; } }
		public virtual bool CanAddMozscapeData { get { return true; } }

		/// <summary>
		/// Allows 32 threads for AdmSites and 5 for NonAdmSites, and neither value is virtual.
		/// </summary>
		public int MaxThreadsAdmSites { get { return 32; } }
		public int MaxThreadsNonAdmSites { get { return 5; } }
		#endregion
	}

	/// <summary>
	/// Every limit and capability is inherited unchanged; only the edition text, the combined name
	/// and EditionEnum differ.
	/// </summary>
	internal class ProTrialEditionMediator : ProEditionMediator
	{
		#region Public properties
		public override string ProductNameWithEdition { get { if (ProductName.Trim().Length == 0) return ""; return string.Format(CultureInfo.InvariantCulture, "{0} {1}", ProductName, Strings.ProfessionalEditionTrial); } }
		public override string Edition { get { return Strings.ProfessionalEditionTrial; } }

		public override AppServiceReference.Edition EditionEnum { get { return AppServiceReference.Edition.ProTrial; } }
		#endregion
	}
}
