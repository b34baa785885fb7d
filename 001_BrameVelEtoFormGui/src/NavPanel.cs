/*
 * Builds a scrolling launch pad from the main menu model, with one collapsible expander per group
 * marked ShowInLaunchPad and one image link per non-separator item. Descriptor events keep each
 * link's text and soft-disabled state current. A click runs the item's CommandAction, but a
 * soft-disabled link invokes LaunchTrial or LaunchPurchase instead. On Mac the groups start
 * collapsed and a timer expands them after the scroll view is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using Eto.Drawing;
using Eto.Forms;

namespace BrameVel.EtoFormGui
{
    using BrameVel.WinFormGui.Forms;
    using IocContainer = BrameVel.WinFormGui.IocContainer;

	public class NavPanel : Panel, IView, EtoFormGui.Forms.ITabFormRef, WinFormGui.Forms.ILocalizedTitle
	{
		IController controller;	
		EtoFormGui.Forms.ITabForm tabForm;

        /// <summary>
        /// Link clicks do nothing until a caller sets this to true, because the constructor leaves
        /// it false.
        /// </summary>
        public bool ProcessClicks { get; set; }

        public NavPanel()
        {            
            InitializeComponent();
            ProcessClicks = false;
            EventHandler<ItemEventArgs<IEditionMediator>> ea = (sender, e) => {
            };
            TheApp.Instance.EditionChanged += ea.Invoke;
            ea(this, null);

            Instance_LanguageChanged(this, EventArgs.Empty);
		}

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
			
		}         

		public string LocalizedTitle { get { return new ComponentResourceManager(typeof(global::BrameVel.WinFormGui.Forms.NavPanel)).GetString("$this.Text"); } }

		public IController Controller
		{
			get { return controller; }
			set { controller = value; }
		}

		public EtoFormGui.Forms.ITabForm TabForm
		{
			get { return tabForm; }
			set { tabForm = value; }
		}

        List<NavLinkExpander> expanders;

		private void InitializeComponent()
		{
            var iocc = IocContainer.GetEditionMediator();

            var defLinkSize = new Size(40, 18);

            var forecolN = ThemeManager.CurrentTheme.LaunchPad_TitleFontColour;
            var backColN = ThemeManager.CurrentTheme.LaunchPad_PaneBackColor;
            var borderColN = Colors.White;

            var menuManager = EtoApp.Instance.MainMenuModel;
            expanders = new List<NavLinkExpander>();
            foreach (var grpDescr in menuManager.Groups)
            {
                if (!grpDescr.ShowInLaunchPad)
                {
                    continue;
                }                
                var exp = new NavLinkExpander(NavLinkExpander.AppereanceType.Panel)
                {
                    Expanded = !Platform.IsMac,
                    HeaderForegroundColor = forecolN,
                    HeaderBackgroundColor = backColN,
                    BorderColor = borderColN
                };

                exp.UpdateTexts(grpDescr.TextSetter(), Strings.Collapse, Strings.Expand);
                grpDescr.TextChanged += (sender, e) =>
                {
                    exp.UpdateTexts(grpDescr.TextSetter(), Strings.Collapse, Strings.Expand);
                };
                
                var lnks = new List<CustomImageLinkButton>();
                foreach (var menuDescr in grpDescr.Items)
                {
                    if (menuDescr is MenuItemDescSeparator)
                    {
                        continue;
                    }                    
                    var lnk = new CustomImageLinkButton
                    {
                        Padding = 2,                        
                        Spacing = 5,
                        IsLink = true,
                        Size = defLinkSize,
                        ForegroundColorActive = ThemeManager.CurrentTheme.LaunchPad_LinkDefault,
                        ForegroundColorPassive = ThemeManager.CurrentTheme.LaunchPad_LinkDefault,
                        ForegroundColorDisabledActive = ThemeManager.CurrentTheme.LaunchPad_LinkActive,
                        ForegroundColorDisabledPassive = SystemColors.DisabledText                        
                    };
                    UpdateLinkText(menuDescr, lnk);
                    menuDescr.TextChanged += (sender, e) =>
                    {
                        UpdateLinkText(menuDescr, lnk);
                    };
                    if (menuDescr.Command != CommandType.Undefined)
                    {
                        var abs = ResourceImageHelper.GetByteArrays(menuDescr.Command);
                        if (abs != null)
                        {
                            lnk.ImageActive = new Bitmap(abs.Enabled);
                            lnk.ImageDisabled = new Bitmap(abs.Disabled);
                        }
                    }
                    if (menuDescr.CommandAction != null)
                    {
                        lnk.Click += (sender, e) =>
                        {
                            if (!ProcessClicks) return;
                            if (lnk.SoftDisabled)
                            {
                                var app = TheApp.Instance;
                                var cmds = app.Commands;
                                if (app.AppState.CanAdvertiseProTrial)
                                {
                                    cmds.Invoke(CommandType.LaunchTrial);
                                }
                                else
                                { 
                                    cmds.Invoke(CommandType.LaunchPurchase);
                                }
                                return;
                            }
                            menuDescr.CommandAction();
                        };
                    }
                    menuDescr.EnabledChanged += (sender, e) =>
                    {
                        lnk.SoftDisabled = !menuDescr.Enabled;
                    };
                    if (menuDescr.IsEnabled != null)
                    {
                        lnk.SoftDisabled = !menuDescr.IsEnabled(iocc);
                    }
                    
                    lnks.Add(lnk);
                }
                exp.AddLinks(lnks.ToArray());
                expanders.Add(exp);
            }

            var scroll = new Scrollable()
		    {
		        ExpandContentHeight = false,
                ExpandContentWidth = true,
                Border = BorderType.None,
                BackgroundColor = ThemeManager.CurrentTheme.LaunchPad_BackColor
            };

            

		    var cont = new StackLayout
            {
                Padding = new Padding(6),
                Spacing = 6,
                HorizontalContentAlignment = HorizontalAlignment.Stretch
            };
            scroll.Content = cont;

		    foreach (var expander in expanders)
		    {
		        cont.Items.Add(expander);
		    }

		    Content = scroll;

		    if (Platform.IsMac)
		    {
		        scroll.Shown += (sender, e) =>
		        {
		            timer = new UITimer()
		            {
		                Interval = 1.0
		            };
		            timer.Start();            
		            timer.Elapsed += Expand;		            
		        };
		    }
		}

	    UITimer timer;

        /// <summary>
        /// The timer is stopped first so that it fires only once before every group is opened.
        /// </summary>
        void Expand(object sender, EventArgs e)
        {
            timer.Stop();
            foreach (var expander in expanders)
            {
                expander.Expanded = true;
            }
        }

	    /// <summary>
	    /// The tooltip repeats the full text, and this runs when the link is built and on each
	    /// TextChanged.
	    /// </summary>
	    private static void UpdateLinkText(MenuItemDescriptor menuDescr, CustomImageLinkButton lnk)
	    {
	        string text = menuDescr.TextSetter();
	        lnk.Text = text;
	        lnk.ToolTip = text;
	    }
	}
}
