/*
 * Shows a resource's URL, its text in a read-only rich text area with a search panel, and boxes
 * for letter, word and sentence counts. A controller supplied through Controller pushes content in
 * through the IPlainTextWindowView methods, and each of these hands its control updates to
 * SafeEtoGui.SafePost as one lambda. OnLoad asks the controller to load content only when the
 * hosting tab page is visible, and closing is forwarded to the controller.
 */
using System;
using System.ComponentModel;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Controls.SearchPanelStuff;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.Tools;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using System.Resources;
using System.Globalization;

namespace BrameVel.EtoFormGui.Tools
{
    public class PlainTextWindow : Eto.Forms.Panel, IPlainTextWindowView, ITabFormRef, ILocalizedTitle
	{
		#region Private Data

		/// <summary>
		/// Set by casting in the Controller setter; it must be set before OnLoad or OnFormClosed
		/// runs.
		/// </summary>
		private PlainTextWindowController controller;

		private ITabForm tabForm;

		private Label tsLblUrl;
		private TextBox tsTxtUrl;
		private Label lblWords;
		private TextBox txtWords;
		private Label lblSentences;
		private TextBox txtSentences;
		private Label lblLetters;
		private TextBox txtLetters;
        private RichTextArea textBox;
		private SearchPanel searchPanel;
		
		#endregion
		
		public PlainTextWindow()
		{
			InitializeComponent();

            // The rich text area is wrapped in a PlainTextBoxSearcher instead of being handed to
            // the search panel directly.
            searchPanel.Searcher = new PlainTextBoxSearcher(this.textBox);

			Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Layout from top to bottom: the URL row, a left-aligned count table with labels above
        /// 100-wide boxes, the text area stretching to fill the space, then the search panel.
        /// </summary>
        void InitializeComponent()
        {
            var inner = new StackLayout
            {
                Spacing = 6,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Spacing = 6,
                        Items =
                        {
                            new StackLayoutItem(tsLblUrl = new Label(), false),
                            new StackLayoutItem(tsTxtUrl = new TextBox
                            {
                                ReadOnly = true,
                                BackgroundColor = SystemColors.Control
                            }, true)
                        }
                    }, false),
                    new StackLayoutItem(new TableLayout
                    {
                        Spacing = new Size(6, 0),
                        Rows =
                        {
                            new TableRow(
                                new TableCell(lblWords = new Label(), false),
                                new TableCell(lblSentences = new Label(), false),
                                new TableCell(lblLetters = new Label(), false)),
                            new TableRow(
                                new TableCell(txtWords = new TextBox
                                {
                                    ReadOnly = true,
                                    BackgroundColor = SystemColors.Control,
                                    Width = 100,
                                    TextAlignment = TextAlignment.Center
                                }, false),
                                new TableCell(txtSentences = new TextBox
                                {
                                    ReadOnly = true,
                                    BackgroundColor = SystemColors.Control,
                                    Width = 100,
                                    TextAlignment = TextAlignment.Center
                                }, false),
                                new TableCell(txtLetters = new TextBox
                                {
                                    ReadOnly = true,
                                    BackgroundColor = SystemColors.Control,
                                    Width = 100,
                                    TextAlignment = TextAlignment.Center
                                }, false))
                        }
                    }, HorizontalAlignment.Left, false),
                    new StackLayoutItem(textBox = new RichTextArea { ReadOnly = true }, VerticalAlignment.Stretch, true),
                    new StackLayoutItem(searchPanel = new SearchPanel(), false)
                }
            };

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(inner, VerticalAlignment.Stretch, true)
                }
            };
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Content is loaded only if the tab is visible at load time.
			if (this.IsToolVisible())
				controller.LoadContent();
		}

		#region Initialize

		private void Instance_LanguageChanged(object sender, EventArgs e)
		{
            // The keys match the control names of the WinFormGui PlainTextWindow whose resources
            // are read.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PlainTextWindow));
            tsLblUrl.Text = resources.GetString("tsLblUrl.Text");

            lblWords.Text = resources.GetString("lblWords.Text");
            lblSentences.Text = resources.GetString("lblSentences.Text");
            lblLetters.Text = resources.GetString("lblLetters.Text");

            resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Controls.SearchPanel));
            searchPanel.SetMatchCaseText(resources.GetString("chkMatchCase.Text"));
		}
		
		#endregion

		#region ILocalizedTitle implementation

		public string LocalizedTitle
		{
			get
			{
				ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.PlainTextWindow));
				return resources.GetString("$this.Text");
			}
		}

        #endregion

        #region View Contract Implementation

        public bool IsToolVisible()
		{
            // Throws if TabForm is unset or is not a CustomTabPage.
            return ((CustomTabPage)tabForm).IsVisible;
		}

		#region IPlainTextWindowView

        public void DisplayUICounters(int letters, int words, int sentences)
        {
            // All three counts are formatted with the current culture inside one posted lambda, so
            // the boxes are updated together.
            SafeEtoGui.SafePost(() =>
            {
                txtLetters.Text = letters.ToString(CultureInfo.CurrentCulture);
                txtWords.Text = words.ToString(CultureInfo.CurrentCulture);
                txtSentences.Text = sentences.ToString(CultureInfo.CurrentCulture);
            });
        }

        /// <summary>
        /// Clears the boxes to empty text rather than showing zeros.
        /// </summary>
        public void ClearUICounters()
        {
            SafeEtoGui.SafePost(() =>
            {
                txtLetters.Text = string.Empty;
                txtWords.Text = string.Empty;
                txtSentences.Text = string.Empty;
            });
        }

        public void DisplayPlainText(string resourceUrl, string text)
        {
            // The URL and the text are set in the same posted call.
            SafeEtoGui.SafePost(() =>
            {
                tsTxtUrl.Text = resourceUrl;
                textBox.Text = text;
            });
        }

		#endregion

		#endregion
		
		#region IClosableForm implementation

        /// <summary>
        /// Use this handler instead of Form Closing. 
        /// It is called when [x] of tab in multiple tabpages is clicked.
        /// </summary>
        public void OnFormClosed()
        {
            // The controller is notified first and then asked to close; this class's own CloseForm
            // does nothing.
            controller.OnFormClosed();
            controller.CloseForm(); // true directed closing.
        }

        public void CloseForm()
        {
            // do nothing
        }

        public void DisposeForm()
        {
            // The IsDisposed check lets DisposeForm be called more than once.
            if (!base.IsDisposed)
                base.Dispose();
        }

        public bool IsFormDisposed { get { return base.IsDisposed; } }

        public bool IsSomethingDisposed()
        {
            return false;
        }

        #endregion

		public IController Controller 
		{ 
			// Throws InvalidCastException if the value is not a PlainTextWindowController.
			set { controller = (PlainTextWindowController) value; }
			get { return controller; }
		}

        public ITabForm TabForm
        {
            set { tabForm = value; }
            get { return tabForm; }
        }
	}
}
