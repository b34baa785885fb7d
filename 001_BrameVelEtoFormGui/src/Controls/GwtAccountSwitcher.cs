/*
 * Lets the user choose which stored GSC token account is active. A drop-down is filled from
 * TheApp.Instance.AppState.ApiKeys when the panel loads, and a link adds a token obtained from
 * GwtOAuthForm. Each list item carries its GscTokenHolder in Tag, and GetSelectedAccount reads it
 * back. Each SelectedIndexChanged passes the current selection to the GwtAccountSwitcherController
 * created in the constructor. The AccountChanged event is raised only through OnAccountChanged.
 */
using System;
using System.Linq;

using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.ObjectModel;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.Controls
{
	public class GwtAccountSwitcher : Panel, IGwtAccountSwitcherView
	{
		private GwtAccountSwitcherController controller;
		private LinkButton lnkAddAccount;
		private DropDown cmbAccount;
		private Label lblAccount;

		#region Construction / Destruction

		public GwtAccountSwitcher()
		{
			InitializeComponent();

			controller = new GwtAccountSwitcherController(this);

			lnkAddAccount.Click += new EventHandler<EventArgs>(lnkAddAccount_LinkClicked);
			cmbAccount.SelectedIndexChanged += new EventHandler<EventArgs>(cmbAccount_SelectedIndexChanged);

			Translate();
		}

		#endregion
	
		#region Private Methods

		private void Translate()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.GwtAccountSwitcher));
			lblAccount.Text = resources.GetString("lblAccount.Text");
			lnkAddAccount.Text = resources.GetString("lnkAddAccount.Text");
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			LoadAccountList();
		}

		/// <summary>
		/// Items are added in GscTokens order, so the index FindIndex returns for the first holder
		/// marked Selected is also its drop-down index. Without keys or tokens the list stays
		/// empty.
		/// </summary>
		private void LoadAccountList()
		{
			ApiKeyHolder apiKeys = TheApp.Instance.AppState.ApiKeys;
			if(apiKeys == null || apiKeys.GscTokens == null)
				return;

			foreach(GscTokenHolder oauth2Params in apiKeys.GscTokens)
			{
				ListItem item = new ListItem();
				item.Tag = oauth2Params;
				item.Text = oauth2Params.DisplayName;
				cmbAccount.Items.Add(item);
			}

			int selectedIndex = apiKeys.GscTokens.ToList().FindIndex(x => { return x.Selected; });
			if(selectedIndex != -1)
				cmbAccount.SelectedIndex = selectedIndex;
		}

		private void lnkAddAccount_LinkClicked(object sender, System.EventArgs e)
		{
			// A null result leaves the list and the selection unchanged.
			GscTokenHolder param = Forms.GwtOAuthForm.GetGwtAccessToken(this, true);
			if(param == null)
				return;

			// An account already listed (signed in again) is selected, not added again.
			ListItem item = cmbAccount.Items.OfType<ListItem>().FirstOrDefault(i => i.Tag == param);
			if(item == null)
			{
				item = new ListItem();
				item.Tag = param;
				item.Key = param.DisplayName;
				item.Text = param.DisplayName;
				cmbAccount.Items.Add(item);
			}
			cmbAccount.SelectedIndex = cmbAccount.Items.IndexOf(item);
		}

		private void cmbAccount_SelectedIndexChanged(object sender, EventArgs e)
		{
			GscTokenHolder param = GetSelectedAccount();
			controller.SelectedAccountChanged(param);
		}

		#endregion

		#region IGwtAccountSwitcherView Members

		public GwtAccountSwitcherController Controller { get { return controller; } }

		public GscTokenHolder GetSelectedAccount()
		{
			// The result is null when nothing is selected or when the Tag is not a GscTokenHolder,
			// and that null is what cmbAccount_SelectedIndexChanged hands to the controller.
			if(cmbAccount.SelectedIndex == -1)
				return null;

			return ((ListItem)cmbAccount.Items[cmbAccount.SelectedIndex]).Tag as GscTokenHolder;
		}

		public event EventHandler<Spider.ItemEventArgs<GscTokenHolder>> AccountChanged;
		
		public void OnAccountChanged(Spider.ItemEventArgs<GscTokenHolder> e)
		{
			if(this.AccountChanged != null)
				this.AccountChanged(this, e);
		}
		
		#endregion
		
		#region Eto Forms Init Component

		private void InitializeComponent()
		{
			Content = new StackLayout {
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				VerticalContentAlignment = VerticalAlignment.Center,
				Spacing = 5,
				Items = {
					new StackLayout {
						Orientation = Orientation.Horizontal,
						HorizontalContentAlignment = HorizontalAlignment.Stretch,
						Items = {
							new StackLayoutItem(lblAccount = new Label(), false),
							null,
							new StackLayoutItem(lnkAddAccount = new LinkButton(), false)
						}
					},
					new StackLayoutItem(cmbAccount = new DropDown(), false)
				}
			};
		}

		#endregion
	}
}
