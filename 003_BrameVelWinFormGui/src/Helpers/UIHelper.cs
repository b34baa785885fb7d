/*
 * Reapplies localized Text values from resources to a control and to all its descendants, depth
 * first.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using StructureMap;
using BrameVel.WinFormGui.CustomControls;
using BrameVel.WinFormGui.DynCrawlerConfigModule;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Helpers
{
	public static class UIHelper
	{
		public static void RefreshUIText(Control control)
		{
			ComponentResourceManager resources = new ComponentResourceManager(control.GetType());
			RefreshUIText(control, resources);
		}

		public static void RefreshUIText(Control control, ResourceManager resources)
		{
			ResourceManager resources1 = resources;
			// Types outside the System namespace each get a resource manager for their own type
			// and update themselves if they implement IUpdateLanguage. Framework controls reuse
			// the manager passed down from their nearest such ancestor.
			if (!control.GetType().ToString().StartsWith("System."))
			{
				resources1 = new ComponentResourceManager(control.GetType());
				if (control is IUpdateLanguage)
				{
					((IUpdateLanguage)control).UpdateLanguage();
				}
			}
			RefreshSingleString(resources1, control);
			foreach (var child in control.Controls)
			{
				RefreshUIText(child as Control, resources1);
			}
		}

		public static void RefreshSingleString(ResourceManager resources, Control ctrl)
		{
			// Looks up the control name plus ".Text"; a missing entry leaves the current text
			// unchanged.
			string text = resources.GetString(ctrl.Name + ".Text");
			if (text != null)
			{
				ctrl.Text = text;
			}
		}
	}
}
