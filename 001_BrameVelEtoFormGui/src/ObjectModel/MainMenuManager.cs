/*
 * Builds, in a single constructor, a tree of menu item descriptors grouped under top-level group
 * descriptors, which other code turns into the platform menu and uses to trigger commands. Each
 * group and item is a MenuItemDescriptor whose text comes from a resource lookup done on request
 * and whose enabled or visible state can be computed from an edition mediator. After building the
 * tree, the constructor subscribes to the app's edition and language change events. Their handlers
 * walk every group and its nested items recursively, recomputing Enabled and Visible or raising
 * TextChanged so listeners re-read the text. The Edit group is built only when Eto reports the Mac
 * platform.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Eto.Forms;
using BrameVel.EtoFormGui;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.ObjectModel;

namespace BrameVel.EtoFormGui.ObjectModel
{
    public class MainMenuManager
    {
        /// <summary>
        /// These entries will be used to trigger the appropriate actions when
        /// the user wants to do something. They are also used to create the
        /// Eto.Forms.Menu object.
        /// </summary>
        public List<MenuitemsGroup> Groups;

        /// <summary>
        /// Groups are appended in this order: File, Edit (Mac only), Crawl, Views, Site analysis,
        /// Sitemaps, Robots.txt, Tools, Help, giving eight groups on other platforms and nine on
        /// Mac. Each TextSetter is a lambda, so the resource string is read when the text is
        /// requested rather than here, and a language change can take effect without rebuilding the
        /// tree.
        /// </summary>
        public MainMenuManager()
        {
            this.Groups = new List<MenuitemsGroup>();

            // "File" group items
            MenuitemsGroup mig = new MenuitemsGroup(EnumMenuitemsGroup.File)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miFile.Text"),
                ShowInLaunchPad = false,
            };
            this.Groups.Add(mig);

            // One list variable is reused: after a group's items are attached, a fresh list is
            // assigned before the next group is built, so no two groups share an item list.
            List<MenuItemDescriptor> itemsInGroup = new List<MenuItemDescriptor>();

            // Replaces the default action set by the MenuItemDescriptor constructor, because this
            // command needs extra arguments: two nulls and the NewProject start mode.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.NewCrawlProject)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miNewProject.Text"),
                CommandAction = () => { TheApp.Instance.Commands.Invoke(CommandType.NewCrawlProject, null, null, StartProjectFormController.StartMode.NewProject); },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.LoadCrawlProject)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miLoadProject.Text"),
                CommandAction = () => { TheApp.Instance.Commands.Invoke(CommandType.LoadCrawlProject); },
            });
            // Separators carry CommandType.None, so the base constructor gives them no
            // CommandAction.
            itemsInGroup.Add(new MenuItemDescSeparator());
            // No CommandAction is set here, so the item keeps the default from the base
            // constructor, which invokes ShowStartPage with no extra arguments.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ShowStartPage)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miShowStartPage.Text"),
            });
            itemsInGroup.Add(new MenuItemDescSeparator());
            // QuitItem marks this as the platform's quit entry; the shortcut combines Eto's
            // CommonModifier (Command on Mac, Control elsewhere) with Q.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.Exit)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miExit.Text"),
                ItemType = MenuItemDescriptor.MenuItemType.QuitItem,
                Shortcut = Eto.Forms.Application.Instance.CommonModifier | Keys.Q
            });
            // Assigning through the Items setter sets Parent on every descriptor already in the
            // list; items added to the list after this assignment would get no Parent.
            mig.Items = itemsInGroup;

            // ########################
            // global edition clipboard functions
            if (Eto.Forms.Application.Instance.Platform.IsMac)
            {
                // Elsewhere no Edit group exists, and every later group sits one position earlier
                // in Groups.
                mig = new MenuitemsGroup(EnumMenuitemsGroup.Edit)
                {
                    TextSetter = () => MenuItemDescriptor.resMan.GetString("miEdit.Text"),
                    ShowInLaunchPad = false,
                };
                this.Groups.Add(mig);

                itemsInGroup = new List<MenuItemDescriptor>();

                // These five items use CommandType.None, so they carry no CommandAction of their
                // own; their ItemType (Cut, Copy, Paste, Delete, SelectAll) is what tells them
                // apart.
                itemsInGroup.Add(new MenuItemDescriptor(CommandType.None)
                {
                    TextSetter = () => MenuItemDescriptor.resMan.GetString("miCut.Text"),
                    ItemType = MenuItemDescriptor.MenuItemType.Cut,
                });
                itemsInGroup.Add(new MenuItemDescriptor(CommandType.None)
                {
                    TextSetter = () => MenuItemDescriptor.resMan.GetString("miCopy.Text"),
                    ItemType = MenuItemDescriptor.MenuItemType.Copy,
                });
                itemsInGroup.Add(new MenuItemDescriptor(CommandType.None)
                {
                    TextSetter = () => MenuItemDescriptor.resMan.GetString("miPaste.Text"),
                    ItemType = MenuItemDescriptor.MenuItemType.Paste,
                });
                itemsInGroup.Add(new MenuItemDescriptor(CommandType.None)
                {
                    TextSetter = () => MenuItemDescriptor.resMan.GetString("miDelete.Text"),
                    ItemType = MenuItemDescriptor.MenuItemType.Delete,
                });
                itemsInGroup.Add(new MenuItemDescriptor(CommandType.None)
                {
                    TextSetter = () => MenuItemDescriptor.resMan.GetString("miSelectAll.Text"),
                    ItemType = MenuItemDescriptor.MenuItemType.SelectAll,
                });

                mig.Items = itemsInGroup;
            }
            // #####################

            // "Crawl" group items
            mig = new MenuitemsGroup(EnumMenuitemsGroup.Crawl)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miCrawl.Text"),
            };
            // Unlike File, Edit, Tools and Help, this group leaves ShowInLaunchPad at its default
            // of true, as do Views, Site analysis, Sitemaps and Robots.txt.
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.NewCrawlingSession)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miNewCrawlSession.Text"),
            });
            // IsEnabled is evaluated only in the edition change handler; until that runs, Enabled
            // keeps its initial true. For example, if the mediator's CanCrawlSitemap is false when
            // the edition changes, this item's Enabled becomes false and EnabledChanged fires.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.CrawlBySitemap)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miCrawlBySitemap.Text"),
                IsEnabled = (x) => { return x.CanCrawlSitemap; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.CrawlWithUrlList)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miCrawlUrlList.Text"),
                IsEnabled = (x) => { return x.CanCrawlFreeUrlList; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.MultisitesCrawl)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miMultiCrawl.Text"),
                IsEnabled = (x) => { return x.CanCrawlMultipleSites; },
            });
            itemsInGroup.Add(new MenuItemDescSeparator());
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ManageSessions)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miManageSessions.Text"),
            });

            mig.Items = itemsInGroup;

            // "Views" group items
            mig = new MenuitemsGroup(EnumMenuitemsGroup.Views)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miViews.Text"),
            };
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ViewCrawlingSessions)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miViewCrawlSession.Text"),
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ViewSiteIndex)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miViewSiteIndex.Text"),
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ViewTabular)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miViewTabular.Text"),
            });

            mig.Items = itemsInGroup;

            // "Site analysis" group
            mig = new MenuitemsGroup(EnumMenuitemsGroup.SiteAnalysis)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miSiteAnalysis.Text"),
            };
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            // Items without IsEnabled, like this one, are skipped by UpdateEnabledByEdition and
            // stay enabled whatever the edition.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.AnalyzeSiteContents)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miHtmlSuggestions.Text"),
            });

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.AnalyzeSiteStructure)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miUrlSuggestions.Text"),
                IsEnabled = (x) => { return x.CanLaunchUrlSugg; },
            });

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ImagesInspection)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miImagesInspection.Text"),
                IsEnabled = (x) => { return x.CanLaunchImagesInspector; },
            });

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.LinksInspection)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miLinksInspection.Text"),
                IsEnabled = (x) => { return x.CanLaunchLinksInspector; },
            });

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.PerformanceSuggestions)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miPerformanceSuggestions.Text"),
                IsEnabled = (x) => { return x.CanLaunchPerfSugg; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.I18nSuggestions)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miInternationalSuggestions.Text"),
                IsEnabled = (x) => { return x.CanLaunchIntSugg; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.GaSuggestions)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miGASuggestions.Text"),
                IsEnabled = (x) => { return x.CanLaunchGaSugg; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.Readability)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miReadability.Text"),
                IsEnabled = (x) => { return x.CanLaunchReadSugg; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ExtractData)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miDataExtraction.Text"),
                IsEnabled = (x) => { return x.CanExtractData; },
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.CustomPageFilter)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miCustomFilter.Text"),
                IsEnabled = (x) => { return x.CanUseCustomFilters; },
            });

            mig.Items = itemsInGroup;

            // "Sitemaps" group
            mig = new MenuitemsGroup(EnumMenuitemsGroup.Sitemaps)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miSiteMaps.Text"),
            };
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.CreateSitemap)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miCreateNewSitemap.Text"),
            });

            mig.Items = itemsInGroup;

            // "Robots.txt" group
            mig = new MenuitemsGroup(EnumMenuitemsGroup.RobotsTxt)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miRep.Text"),
            };
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ViewStoredRobotsTxt)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miViewStoredRobotsTxt.Text"),
            });

            mig.Items = itemsInGroup;

            // "Tools" group
            mig = new MenuitemsGroup(EnumMenuitemsGroup.Tools)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miTools.Text"),
                ShowInLaunchPad = false,
            };
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ActivatePreferences)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miPreferences.Text"),
                ItemType = MenuItemDescriptor.MenuItemType.Settings,
            });
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ExamineAdministeredSites)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miAdministeredSites.Text"),
            });

            mig.Items = itemsInGroup;

            // "Help" group
            mig = new MenuitemsGroup(EnumMenuitemsGroup.Help)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miHelp.Text"),
                ShowInLaunchPad = false,
            };
            this.Groups.Add(mig);

            itemsInGroup = new List<MenuItemDescriptor>();

            // The predicate ignores the mediator, so after any edition change this item is
            // disabled.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.ViewHelp)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miViewHelp.Text"),
                IsEnabled = (x) => { return false; },
            });
            // A None command with a nested Items list forms a submenu: the parent has no action,
            // and each child gets a default action from its own command. The initializer goes
            // through the Items setter, so each child's Parent is this descriptor, and the
            // recursive handlers reach these children too.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.None)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miFennodexOnTheWeb.Text"),
                Items = new List<MenuItemDescriptor>
                {
                        new MenuItemDescriptor(CommandType.GoToHome)
                        {
                            TextSetter = () => MenuItemDescriptor.resMan.GetString("miHomePage.Text"),
                        },
                        new MenuItemDescriptor(CommandType.GoToGettingStarted)
                        {
                            TextSetter = () => MenuItemDescriptor.resMan.GetString("miGettingStarted.Text"),
                        },
                        new MenuItemDescriptor(CommandType.GoToFennodexOnTwitter)
                        {
                            TextSetter = () => MenuItemDescriptor.resMan.GetString("miFennodexOnTwitter.Text"),
                        },
                        new MenuItemDescriptor(CommandType.GoToFennodexOnGooglePlus)
                        {
                            TextSetter = () => MenuItemDescriptor.resMan.GetString("miFennodexOnGooglePlus.Text"),
                        },
                        new MenuItemDescriptor(CommandType.GoToFennodexOnFacebook)
                        {
                            TextSetter = () => MenuItemDescriptor.resMan.GetString("miFennodexOnFacebook.Text"),
                        },
                    }
            });

            itemsInGroup.Add(new MenuItemDescSeparator());

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.GiveFeedback)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miGiveSomeFeedback.Text"),
            });

            itemsInGroup.Add(new MenuItemDescSeparator());

            // IsVisible works like IsEnabled but drives Visible: this item and EnterActivationCode
            // are hidden for the Enterprise edition and shown otherwise.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.GetProEdition)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miGetProfessionalEdition.Text"),
                IsVisible = (x) => { return x.EditionEnum != Edition.Enterprise; },
            });

            // Shown only when the edition is Free and the app state allows advertising the trial;
            // that flag is read only when the edition changes, so changing it alone does not
            // update visibility.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.RegisterProTrial)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miRegisterProTrial.Text"),
                IsVisible = (x) => { return x.EditionEnum == Edition.Free
                    && TheApp.Instance.AppState.CanAdvertiseProTrial; },
            });

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.EnterActivationCode)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miEnterActivationCode.Text"),
                IsVisible = (x) => { return x.EditionEnum != Edition.Enterprise; },
            });

            itemsInGroup.Add(new MenuItemDescriptor(CommandType.CheckForUpdates)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miCheckForUpdates.Text"),
            });
            itemsInGroup.Add(new MenuItemDescSeparator());

            // AboutItem marks the platform's about entry, as Settings does for Preferences in the
            // Tools group.
            itemsInGroup.Add(new MenuItemDescriptor(CommandType.About)
            {
                TextSetter = () => MenuItemDescriptor.resMan.GetString("miAbout.Text"),
                ItemType = MenuItemDescriptor.MenuItemType.AboutItem,
            });

            mig.Items = itemsInGroup;

            // The handlers are attached after the tree is complete because they walk Groups. The
            // constructor does not run the edition handler itself, so the IsEnabled and IsVisible
            // predicates first apply when EditionChanged is raised.
            TheApp.Instance.EditionChanged += Instance_EditionChanged;
            TheApp.Instance.LanguageChanged += Instance_LanguageChanged;
        }

        /// <summary>
        /// For each group, enabled states are updated over its whole subtree first, then visible
        /// states.
        /// </summary>
        void Instance_EditionChanged(object sender, Spider.ItemEventArgs<IEditionMediator> e)
        {
            // Uses the mediator carried in the event when both the args and their Item are
            // non-null; otherwise, for example when raised with null args, asks IocContainer for
            // the mediator.
            IEditionMediator em = ((e != null) && (e.Item != null)) ? e.Item : IocContainer.GetEditionMediator();
            foreach (var itemDesc in Groups)
            {
                UpdateEnabledByEdition(itemDesc, em);
                UpdateVisibleByEdition(itemDesc, em);
            }
        }

        /// <summary>
        /// Depth-first: the node's own predicate is applied before its children. Nodes without a
        /// predicate keep their current Enabled value, and the setter fires EnabledChanged only
        /// when the value actually changes.
        /// </summary>
        private void UpdateEnabledByEdition(MenuItemDescriptor menuItem, IEditionMediator editionMediator)
        {
            if(menuItem.IsEnabled != null)
            {
                menuItem.Enabled = menuItem.IsEnabled(editionMediator);
            }
            // A null or empty Items list marks a leaf and ends the recursion.
            if ((menuItem.Items == null) || (menuItem.Items.Count == 0))
                return;
            foreach(var mi in menuItem.Items)
            {
                UpdateEnabledByEdition(mi, editionMediator);
            }
        }

        /// <summary>
        /// Same walk as the enabled update, for Visible; the setter raises VisibleChanged only on a
        /// real change.
        /// </summary>
        private void UpdateVisibleByEdition(MenuItemDescriptor menuItem, IEditionMediator editionMediator)
        {
            if (menuItem.IsVisible != null)
            {
                menuItem.Visible = menuItem.IsVisible(editionMediator);
            }
            if ((menuItem.Items == null) || (menuItem.Items.Count == 0))
                return;
            foreach (var mi in menuItem.Items)
            {
                UpdateVisibleByEdition(mi, editionMediator);
            }
        }

        /// <summary>
        /// No text is computed here; raising TextChanged on every descriptor lets listeners call
        /// TextSetter again, which reads the resource string anew.
        /// </summary>
        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            foreach(var itemDesc in Groups)
            {
                UpdateText(itemDesc);
            }
        }

        /// <summary>
        /// Raises TextChanged on the node before its children, recursing into nested submenus such
        /// as the one in the Help group.
        /// </summary>
        void UpdateText(MenuItemDescriptor menuItem)
        {
            menuItem.OnTextChanged(EventArgs.Empty);
            if ((menuItem.Items == null) || (menuItem.Items.Count == 0))
                return;
            foreach (var mi in menuItem.Items)
            {
                UpdateText(mi);
            }
        }
    }

    /// <summary>
    /// A top-level group is itself a descriptor with CommandType.None, so it has no action, and its
    /// Items hold the group's entries; Group tells which group it is.
    /// </summary>
    public class MenuitemsGroup : MenuItemDescriptor
    {
        public EnumMenuitemsGroup Group { get; private set; }

        public bool ShowInLaunchPad { get; set; }

        public MenuitemsGroup(EnumMenuitemsGroup group)
            : base(CommandType.None)
        {
            this.Group = group;
            // Groups appear in the launch pad unless they turn this off, as File, Edit, Tools and
            // Help do.
            this.ShowInLaunchPad = true;
        }
    }
}
