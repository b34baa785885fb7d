/*
 * Finds page selectors on tab pages, looking at each tab's Tag and at its view's controller,
 * either to register them or to ask one for the selected crawled page.
 */
using System;
using System.Collections.Generic;
using BrameVel.BL;
using BrameVel.EtoFormGui.Controls;
using BrameVel.Spider.DB.Entities;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;

namespace BrameVel.EtoFormGui.Helpers
{
    public class UISuggestionsHelper
    {
        /// <summary>
        /// Tag and controller are checked independently, so a tab with a selector in both places
        /// passes each of them to regAction.
        /// </summary>
        public static void RegisterPageSelectors(List<CustomTabPage> tabPages, Action<IPageSelector> regAction)
        {
            foreach (var tabPage in tabPages)
            {
                if (tabPage.Tag != null)
                {
                    if (tabPage.Tag is IPageSelector)
                    {
                        regAction((IPageSelector)tabPage.Tag);
                    }
                }

                IView view = tabPage.GetView();
                if (view != null)
                {
                    if (view.Controller != null)
                    {
                        if (view.Controller is IPageSelector)
                        {
                            regAction(view.Controller as IPageSelector);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A selector in the Tag wins over the view controller's; null comes back when neither is
        /// an IPageSelector.
        /// </summary>
        public static CrawledPage GetSelectedPage(CustomTabPage tabPage)
        {
            if (tabPage.Tag != null)
            {
                if (tabPage.Tag is IPageSelector)
                {
                    return (tabPage.Tag as IPageSelector).GetSelectedPage();
                }
            }

            IView view = tabPage.GetView();
            if (view != null)
            {
                if (view.Controller != null)
                {
                    if (view.Controller is IPageSelector)
                    {
                        return (view.Controller as IPageSelector).GetSelectedPage();
                    }
                }
            }

            return null;
        }
    }
}
