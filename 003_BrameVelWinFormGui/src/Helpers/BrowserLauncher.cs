/*
 * Opens URLs with the operating system's shell, optionally adding campaign-tracking query
 * parameters, and shows any error dialog with the given window handle as parent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace BrameVel.WinFormGui.Helpers
{
	public class BrowserLauncher
	{
		/// <summary>
		/// Appends utm_source, utm_medium and utm_campaign after a "?". The campaign value is
		/// formatted with the invariant culture.
		/// </summary>
		public static void LaunchTaggedUrl(string url, CampaignTag campaign, IntPtr handle)
		{
			BrowserLauncher.Start(string.Format(CultureInfo.InvariantCulture, "{0}?utm_source=BrameVelStudio&utm_medium=ClientApp&utm_campaign={1}", new object[]
			{
				url,
				campaign
			}), handle);
		}

		public static void Start(string url, IntPtr handle)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(url)
            {
				ErrorDialog = true,
				ErrorDialogParentHandle = handle,
			};
            // A Win32Exception from the launch is swallowed, so a failed launch never reaches the
            // caller.
            try
			{
				Process.Start(startInfo);
			}
			catch (Win32Exception)
			{
			}
		}
	}
}
