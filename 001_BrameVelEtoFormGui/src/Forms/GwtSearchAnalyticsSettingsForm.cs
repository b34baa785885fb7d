/*
 * A modal dialog that wraps GwtSearchAnalyticsSettingsPanel and passes the service, the preferred
 * site property and the criteria straight through to the panel. Its title and button texts come
 * from the WinForms panel's resources. OK stores the panel's validation result and closes only
 * when that result is Ok, while Cancel just closes.
 */
using System;
using BrameVel.BL.GWT;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.Tools;
using BrameVel.WinFormGui.Forms;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// The dialog around the Search Console analytics settings panel; OK only when the panel
    /// validates.
    /// </summary>
    public class GwtSearchAnalyticsSettingsForm : Dialog, IGwtSearchAnalyticsSettingsFormView
    {
        private readonly GwtSearchAnalyticsSettingsPanel panel = new GwtSearchAnalyticsSettingsPanel();

        public GwtSearchAnalyticsSettingsForm()
        {
            // Texts are looked up in the WinForms GwtSearchAnalyticsSettingsPanel's resources
            // under keys such as "$this.Text" and "btnOK.Text".
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinFormGui.Controls.GwtSearchAnalyticsSettingsPanel));
            Title = resources.GetString("$this.Text");
            DefaultButton = new Button { Text = resources.GetString("btnOK.Text") };
            AbortButton = new Button { Text = resources.GetString("btnCancel.Text") };
            DefaultButton.Click += (sender, e) =>
            {
                // When validation does not return Ok, the dialog stays open so the user can
                // correct the panel.
                DialogResult = panel.ValidateAll();
                if (DialogResult == DialogResult.Ok)
                {
                    Close();
                }
            };
            AbortButton.Click += (sender, e) => Close();
            // This is the result when the dialog is closed without a successful OK.
            DialogResult = DialogResult.Cancel;
            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,
                Items =
                {
                    new StackLayoutItem(panel, true),
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 12,
                        Items = { DefaultButton, AbortButton }
                    }, HorizontalAlignment.Right)
                }
            };
        }

        public DialogResult DialogResult { get; set; }

        public WebmasterToolsService GscService
        {
            get { return panel.GscService; }
            set { panel.GscService = value; }
        }

        public string PreferredSiteProperty
        {
            get { return panel.PreferredSiteProperty; }
            set { panel.PreferredSiteProperty = value; }
        }

        public SearchAnalyticsCriteria Criteria
        {
            get { return panel.Criteria; }
        }

        /// <summary>
        /// Hands the last criteria used to the panel.
        /// </summary>
        public void SetLatesCriteria(SearchAnalyticsCriteria latestCriteria)
        {
            panel.SetLatestCriteria(latestCriteria);
        }
    }
}
