/*
 * Runs a modal dialog for choosing a site and a date range, acting as the view for
 * BwtSearchTrafficSettingsFormController. The controller fills and sets the controls through the
 * public members, and the form passes control events back to it. The site combo and both date
 * pickers pass events on only after BwtSitesLoaded sets processEvents, while the date-range combo
 * passes them on from the start. OK asks the controller to validate everything and closes only on
 * success, with the result Ok; any other way of closing leaves the result as Cancel. Localized
 * texts are read from the resources of the WinForms form type of the same name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Eto.Forms;
using BrameVel.WinFormGui.Forms;
using static BrameVel.BL.BWT.SearchTrafficCriteria;
using Eto.Drawing;
using BrameVel.WinFormGui.Resources;
using BrameVel.EtoFormGui.Helpers;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Summary description for BwtSearchTrafficForm.
    /// </summary>
    public partial class BwtSearchTrafficSettingsForm : Dialog, IBwtSearchTrafficSettingsFormView
    {
        /// <summary>
        /// Starts as Cancel, so closing through the Cancel button or the window frame reports a
        /// cancelled dialog; only a successful OK changes it.
        /// </summary>
        private DialogResult result = DialogResult.Cancel;
        private Button btnReloadSites;
        private Bitmap bmpReloadSites;
        private BwtSearchTrafficSettingsFormController controller;
        /// <summary>
        /// Stays false until BwtSitesLoaded runs, so site and date changes made before then are not
        /// passed to the controller; nothing sets it back to false.
        /// </summary>
        private bool processEvents;

        public BwtSearchTrafficSettingsForm()
        {
            // The controls are still null here because InitializeComponent runs below, so the
            // controller cannot reach them from its constructor.
            this.controller = new BwtSearchTrafficSettingsFormController(this);

            // Must be loaded before InitializeComponent, because the layout reads bmpReloadSites
            // for the reload button image; loading it later would leave the button without one.
            bmpReloadSites = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_RefreshArrow_Gray.png");

            InitializeComponent();

            
            this.Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.bwt16_icon.ico");

            // The title and button texts replace the plain OK and Cancel set in
            // InitializeComponent.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.BwtSearchTrafficSettingsForm));

            base.Title = resources.GetString("$this.Text");
            base.AbortButton.Text = resources.GetString("btnCancel.Text");
            base.DefaultButton.Text = resources.GetString("btnOK.Text");

            // Handlers can be attached only now, after InitializeComponent has created the
            // controls.
            base.DefaultButton.Click += btnOK_Click;
            this.btnReloadSites.Click += this.btnReloadSites_Click;
            this.dtpStartDate.ValueChanged += this.dtpStartDate_ValueChanged;
            this.dtpEndDate.ValueChanged += this.dtpEndDate_ValueChanged;
            this.cmbProperty.SelectedIndexChanged += this.cmbProperty_SelectedIndexChanged;
            this.cmbDateRange.SelectedIndexChanged += this.cmbDateRange_SelectedIndexChanged;

            // Called once here to fill the label texts; running it again refreshes them from the
            // resources.
            Instance_LanguageChanged(this, EventArgs.Empty);
        }

        void Instance_LanguageChanged(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Forms.BwtSearchTrafficSettingsForm));

            lblEndDate.Text = resources.GetString("lblEndDate.Text");
            lblStartDate.Text = resources.GetString("lblStartDate.Text");
            lblProperty.Text = resources.GetString("lblProperty.Text");
            lblDateRange.Text = resources.GetString("lblDateRange.Text");
        }

        /// <summary>
        /// Lad Form
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            controller.OnFormLoad();
        }

        /// <summary>
        /// if IBwtSearchTrafficFormView returns null, crash!!!!!
        /// </summary>
        /// <returns></returns>
        public System.Threading.SynchronizationContext GetSynchronizationContext()
        {
            // When the calling thread has no context, this falls back to a plain
            // SynchronizationContext, so callers always get a non-null context; that plain context
            // posts work to the thread pool, not to the UI thread.
            System.Threading.SynchronizationContext result = System.Threading.SynchronizationContext.Current;

            if (result == null)
                result = new System.Threading.SynchronizationContext();

            return result;
        }

        public bool IsDesignMode
        {
            get { return false; }
        }

        
        public void SetContentEnabled(bool enabled)
        {
            this.pnlHolder.Enabled = enabled;
        }

        public void SetPanelDatesEnabled(bool enabled)
        {
            this.pnlDateRange.Enabled = enabled;
        }

        public void FillComboDateRanges()
        {
            LocalizedEnumComboHelper.SetDataSource<EnumDateRange>(this.cmbDateRange);
        }

        public void FillComboSites(List<string> gwtVerifiedSites)
        {
            // The text and the items already in the list are cleared, so a second fill replaces
            // them.
            this.cmbProperty.Text = string.Empty;
            this.cmbProperty.Items.Clear();

            // Each site string becomes the tag, key and text of one item, in list order; a
            // duplicate string is added as a separate item.
            foreach (string site in gwtVerifiedSites)
            {
                var item = new ListItem();
                item.Tag = site;
                item.Key = site;
                item.Text = site;
                cmbProperty.Items.Add(item);
            }
        }

        public BrameVel.BL.BWT.SearchTrafficCriteria.EnumDateRange SelectedEnumDateRange
        {
            get { return LocalizedEnumComboHelper.GetSelectedValue<EnumDateRange>(cmbDateRange); }
            // The setter uses the enum's numeric value as the item index, so it picks the intended
            // item only when each item sits at the position equal to its enum value.
            set { cmbDateRange.SelectedIndex = (int)value; }
        }

        public void SetSiteComboText(string text)
        {
            this.cmbProperty.Text = text;
        }

        public string SelectedSite
        {
            get { return GetSelectedSite(cmbProperty.SelectedIndex); }
            // With no items, the value is ignored and the combo is left unchanged. Otherwise a
            // matching site is selected by its position, and an unknown, null or empty site clears
            // both the text and the selection; for items a and b, setting b selects index 1.
            set 
            {
                string property = value;

                if (this.cmbProperty.Items.Count != 0)
                {
                    int index = FindPropertyIndex(property);

                    if (index != -1)
                        this.cmbProperty.SelectedIndex = index;
                    else
                    {
                        this.cmbProperty.Text = string.Empty;
                        this.cmbProperty.SelectedIndex = -1;
                    }
                }
            }
        }

        public void SetStartDateMin(DateTime date)
        {
            this.dtpStartDate.MinDate = date;
        }

        public void SetStartDateMax(DateTime date)
        {
            this.dtpStartDate.MaxDate = date;
        }

        public DateTime StartDateValue
        {
            get
            {
                // An empty picker reads as the current time rather than as no value.
                if (this.dtpStartDate.Value.HasValue)
                    return this.dtpStartDate.Value.Value;
                else
                    return DateTime.Now;
            }
            set
            {
                this.dtpStartDate.Value = value;
            }
        }

        public void SetEndDateMin(DateTime date)
        {
            this.dtpEndDate.MinDate = date;
        }

        public DateTime EndDateMax
        {
            get { return this.dtpEndDate.MaxDate; }
            set { this.dtpEndDate.MaxDate = value; }
        }

        public DateTime EndDateValue
        {
            get
            {
                if (this.dtpEndDate.Value.HasValue)
                    return this.dtpEndDate.Value.Value;
                else
                    return DateTime.Now;
            }
            set
            {
                this.dtpEndDate.Value = value;
            }
        }

        /// <summary>
        /// A site counts as chosen only when the list has items and one of them is selected; typed
        /// text alone does not count.
        /// </summary>
        public bool IsASiteSelected()
        {
            if (cmbProperty.Items.Count == 0)
                return false;

            if (this.cmbProperty.SelectedIndex == -1)
                return false;

            return true;
        }

        public void ClearErrors()
        {

        }

        /// <summary>
        /// A null or empty message does nothing, so the controller can call this when there is no
        /// error. Otherwise a warning box is shown, with no parent window on macOS, and focus moves
        /// to the site combo.
        /// </summary>
        public void SetValidationErrorOnProperty(string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(Platform.IsMac ? null : this, errorMessage, Strings.MessageTitleError, MessageBoxType.Warning);
                this.cmbProperty.Focus();
            }
        }

        /// <summary>
        /// Works the same way as the site error, but focus goes to the start date picker.
        /// </summary>
        public void SetValidationErrorOnStartDate(string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(Platform.IsMac ? null : this, errorMessage, Strings.MessageTitleError, MessageBoxType.Warning);
                this.dtpStartDate.Focus();
            }
        }

        /// <summary>
        /// Works the same way as the site error, but focus goes to the end date picker.
        /// </summary>
        public void SetValidationErrorOnEndDate(string errorMessage)
        {
            if (!string.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(Platform.IsMac ? null : this, errorMessage, Strings.MessageTitleError, MessageBoxType.Warning);
                this.dtpEndDate.Focus();
            }
        }

        public BwtSearchTrafficSettingsFormController Controller
        {
            get { return controller; }
        }

        public void BwtSitesLoading()
        {

        }

        /// <summary>
        /// Turns on passing of site and date events to the controller.
        /// </summary>
        public void BwtSitesLoaded()
        {
            processEvents = true;
        }

        public DialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }

        private void btnReloadSites_Click(object sender, EventArgs e)
        {
            controller.LoadBwtSitesAsync(false);
        }

        private void cmbProperty_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored until the site list has loaded.
            if (!this.processEvents)
                return;

            controller.cmbProperty_SelectedIndexChanged();
        }

        /// <summary>
        /// Has no processEvents check, so date-range changes reach the controller even before the
        /// sites have loaded.
        /// </summary>
        private void cmbDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.cmbDateRange_SelectedIndexChanged();
        }

        private void dtpStartDate_ValueChanged(object sender, EventArgs e)
        {
            if (!this.processEvents)
                return;

            controller.dtpStartDate_ValueChanged();
        }

        private void dtpEndDate_ValueChanged(object sender, EventArgs e)
        {
            if (!this.processEvents)
                return;

            controller.dtpEndDate_ValueChanged();
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // When validation fails, the result is set to None and the method returns without
            // closing, so the dialog stays open for correction.
            if(!controller.ValidateAll())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // The result is set before Close, so code that reads DialogResult after the dialog
            // closes sees Ok.
            this.DialogResult = DialogResult.Ok;

            this.Close();
        }

        private string GetSelectedSite(int index)
        {
            return this.cmbProperty.Items[index].Text;
        }

        /// <summary>
        /// A linear search that compares item texts by ordinal string equality and returns the
        /// first match; a null, empty or absent site gives -1.
        /// </summary>
        private int FindPropertyIndex(string property)
        {
            if (string.IsNullOrEmpty(property))
                return -1;

            for (int x = 0; x < this.cmbProperty.Items.Count; x++)
            {
                if (GetSelectedSite(x) == property)
                    return x;
            }

            return -1;
        }
    }
}
