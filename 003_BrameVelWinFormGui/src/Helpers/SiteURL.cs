/*
 * Builds website URLs from a fixed base address, an optional "/it" segment for Italian UI culture,
 * and a per-page path. It also picks the Facebook page by the same language test.
 */
using System;
using System.Globalization;

namespace BrameVel.WinFormGui.Helpers
{
	public static class SiteURL
	{
		private const string siteLeftPart = "https://product.example";

		public static string GetPageUrl(SiteURL.SitePage sitePage)
		{
			string twoLetterISOLanguageName = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			string text = string.Empty;
			// Only Italian adds a language segment. Every other UI language gets the default
			// pages, so Support in Italian yields base + "/it/Support".
			if (twoLetterISOLanguageName == "it")
			{
				text = "/it";
			}
			string text2;
			switch (sitePage)
			{
				case SiteURL.SitePage.HomePage:
					text2 = "/";
					break;
				case SiteURL.SitePage.GettingStarted:
					text2 = "/SEO-Software-Tutorial/Getting-Started";
					break;
				case SiteURL.SitePage.Purchase:
					text2 = "/PurchaseWiz/GetLicence";
					break;
				case SiteURL.SitePage.Support:
					text2 = "/Support";
					break;
				default:
					// Thrown for any SitePage value outside the four defined members.
					throw new NotImplementedException();
			}
			return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", new object[]
			{
				siteLeftPart,
				text,
				text2
			});
		}

		public static string GetLocalizedFacebookPageUrl()
		{
			if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "it")
			{
				return "https://www.facebook.com/BrameVel.it/";
			}
			return "https://www.facebook.com/BrameVelStudio/";
		}

		public enum SitePage
		{
			HomePage,
			GettingStarted,
			Purchase,
			Support,
			/// <summary>
			/// Main shares HomePage's value, so it is handled by the HomePage case and maps to "/".
			/// </summary>
			Main = HomePage
		}
	}
}
