/*
 * Turns user-typed addresses into absolute URIs and builds lookup keys for pages.
 */
using System;

namespace BrameVel.WinFormGui.Helpers
{
	public static class UrlHelper
	{
		/// <summary>
		/// Keeps the scheme, the authority, and the path with its query; any fragment is dropped.
		/// </summary>
		public static string GetPageKey(Uri uri)
		{
			return uri.GetLeftPart(UriPartial.Authority) + uri.PathAndQuery;
		}
		public static Uri GetUriFromAddressString(this string address)
		{
			if (address != null)
				address = address.Trim();
			if (string.IsNullOrEmpty(address))
				return null;
			if (address.Equals("about:blank"))
				return null;
			if (!(address.StartsWith("http://") || address.StartsWith("https://")))
				address = "http://" + address;
			try
			{
				return new Uri(address);
			}
			catch (UriFormatException)
			{
				return null;
			}
		}
	}
}
