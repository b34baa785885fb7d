/*
 * Dialog for entering up to five start addresses with session names, plus crawl limits for depth,
 * URL count and threads in a collapsible options panel. It implements a view interface, and the
 * CrawlMultiFormController made in the constructor reads the form through the indexed getters and
 * value properties, then builds Result. On OK the controller's Crawl decides whether the dialog
 * closes with Ok. Showing or hiding the options panel switches the height between two
 * platform-dependent values and re-centres the dialog over ParentSize.
 */
using Eto.Drawing;
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Text;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Properties;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Forms
{
    public class CrawlMultiForm : Dialog, ICrawlMultiFormView
    {
        private CrawlMultiFormController controller;

		/// <summary>
		/// One row per address combo and session text box; the pos argument of the Get methods
		/// indexes this array, 0 to 4.
		/// </summary>
		private AddressUIRow[] cmbAddresses;
        private DialogResult result;
        /// <summary>
        /// Height used while the options panel is shown; heightMin is used while it is hidden.
        /// </summary>
        private int heightMax;
        private int heightMin;
		private Button btnOK;
		private Button btnCancel;
		private Label lblUrl;
		private ComboBox cmbAddress01;
		private ComboBox cmbAddress02;
		private ComboBox cmbAddress03;
		private ComboBox cmbAddress04;
		private ComboBox cmbAddress05;


		private Label lblSessionName;
		private TextBox txtSessionName01;
		private TextBox txtSessionName02;
		private TextBox txtSessionName03;
		private TextBox txtSessionName04;
		private TextBox txtSessionName05;

		private NumericPicker nudMaxCrawlDepth;
		private Label lblMaxCrawlDepth;

		private NumericPicker nudMaxUrlNumber;
		private Label lblMaxUrlNumber;
		private TextArea lblExplain;
		private StackLayout pnlMiddle;
		private Label lblMaxThreads;
		private NumericPicker nudMaxThreads;
		private LinkButton lnkCrawlOptions;

		/// <summary>
		/// Used only to centre the dialog when the options panel is toggled.
		/// </summary>
		private Size ParentSize { get;set; }

        public CrawlMultiForm(Size parentSize)
        {
            this.ParentSize = parentSize;
            // WPF gets 500/408, other platforms 496/380.
            heightMax = Platform.IsWpf ? 500 : 496;
            heightMin = Platform.IsWpf ? 408 : 380;

            this.InitializeComponent();
            // Built after InitializeComponent, because the combos and text boxes it wraps are
            // created there; its length of 5 is what GetAddressesCount returns.
            cmbAddresses = new AddressUIRow[5]
            {
                new AddressUIRow(cmbAddress01, txtSessionName01),
                new AddressUIRow(cmbAddress02, txtSessionName02),
                new AddressUIRow(cmbAddress03, txtSessionName03),
                new AddressUIRow(cmbAddress04, txtSessionName04),
                new AddressUIRow(cmbAddress05, txtSessionName05)
            };

            // Created after the rows exist, so every view member the controller may call already
            // has controls behind it.
            controller = new CrawlMultiFormController(this);

			this.Icon = Icon.FromResource("BrameVel.EtoFormGui.Images.MultiCrawl.ico");

			Translate();

            lnkCrawlOptions.Click += lnkCrawlOptions_LinkClicked;

            btnOK.Click += btnOK_Click;
            cmbAddress01.SelectedIndexChanged += cmbAddress_Validating;
            cmbAddress02.SelectedIndexChanged += cmbAddress_Validating;
            cmbAddress03.SelectedIndexChanged += cmbAddress_Validating;
            cmbAddress04.SelectedIndexChanged += cmbAddress_Validating;
            cmbAddress05.SelectedIndexChanged += cmbAddress_Validating;

            // Starts collapsed and the setter sets Height to heightMin; unlike
            // SwitchPanelMiddleVisibility, this does not re-centre.
            PanelMiddleVisible = false;

			ThemeManager.SetActionButtomTheme(btnOK, ThemeManager.CurrentTheme.ActionButton);
		}


        public List<CrawlingSessionParameters> Result
        {
            get { return controller.Result; }
        }

        /// <summary>
        /// When Crawl returns false the dialog stays open and DialogResult is left unchanged.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (controller.Crawl())
            {
                DialogResult = DialogResult.Ok;
                this.Close();
            }
        }

        /// <summary>
        /// Runs on selection change, not on typing; empty text is ignored, and an unparseable
        /// address only shows an error box without blocking anything.
        /// </summary>
        private void cmbAddress_Validating(object sender, EventArgs e)
        {
            ComboBox cmbAddress = sender as ComboBox;
            if (cmbAddresses == null)
            {
                return;
            }
            string address = cmbAddress.Text;

            if (string.IsNullOrEmpty(address))
            {
                return;
            }
            if (address.GetUriFromAddressString() == null)
            {
                SetError(Strings.ValidationMessageInvalidUrl);
            }
        }

        private void SetError(string message)
        {
            var result = EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(message, MessageBoxType.Error));
        }

		private void lnkCrawlOptions_LinkClicked(object sender, EventArgs e)
		{
			controller.CrawlOptions_LinkClicked();
		}

        private void SetLinkOptionsText()
        {
            controller.SetLinkOptionsText();
        }
        /// <summary>
        /// Re-centres using the new Height, e.g. parent 1200x800 with width 750 and height 496
        /// gives location (225, 152).
        /// </summary>
        public void SwitchPanelMiddleVisibility()
        {
            PanelMiddleVisible = !PanelMiddleVisible;
			Location = new Point((ParentSize.Width - Width) / 2, (ParentSize.Height - Height) / 2);
		}

		public bool PanelMiddleVisible
		{
			get { return pnlMiddle.Visible; }
			// Each change also resizes, so visibility and height stay in step.
			set
			{
				pnlMiddle.Visible = value;
				Height = value ? heightMax : heightMin;
			}
		}

		public DialogResult DialogResult
		{
			get { return result; }
			set { result = value; }
		}

		private void Translate()
		{
			// Texts come from the resources of the WinForms form type, so both GUIs share one set
			// of translations.
			ComponentResourceManager resources = new ComponentResourceManager(typeof(WinFormGui.Forms.CrawlMultiForm));

			this.Title = resources.GetString("$this.Text");
			this.btnOK.Text = resources.GetString("btnOK.Text");
			this.btnCancel.Text = resources.GetString("btnCancel.Text");
			this.lblUrl.Text = resources.GetString("lblUrl.Text");
			this.lblSessionName.Text = resources.GetString("lblSessionName.Text");
			this.lblMaxCrawlDepth.Text = resources.GetString("lblMaxCrawlDepth.Text");
			this.lblMaxUrlNumber.Text = resources.GetString("lblMaxUrlNumber.Text");
			this.lblExplain.Text = resources.GetString("lblExplain.Text");
			this.lblMaxThreads.Text = resources.GetString("lblMaxThreads.Text");
			this.lnkCrawlOptions.Text = resources.GetString("lnkCrawlOptions.Text");
		}

        /// <summary>
        /// Appends the same list to all five combos; calling it twice duplicates every entry.
        /// </summary>
        public void FillCombos(string[] arrStr)
        {
            foreach (var c in cmbAddresses)
            {
                c.FillCombo(arrStr);
            }
        }

        public int GetAddressesCount()
        {
            return cmbAddresses.Length;
        }
        /// <summary>
        /// pos must be 0 to 4, otherwise array indexing throws IndexOutOfRangeException.
        /// </summary>
        public Uri GetBaseUri(int pos)
        {
            return cmbAddresses[pos].BaseUri;
        }

        public bool GetHasUrlErrors(int pos)
        {
            return cmbAddresses[pos].HasUrlErrors;
        }

        public string GetSessionName(int pos)
        {
            return cmbAddresses[pos].SessionName;
        }

        public bool OptionsVisible
        {
            get
            {
                return pnlMiddle.Visible;
            }
            set
            {
                // Toggles only on a real change, so setting the current value leaves the height
                // and location as they are.
                if (pnlMiddle.Visible!=value)
                {
                    SwitchPanelMiddleVisibility();
                }
            }
        }

        /// <summary>
        /// Write-only; lets the controller cap the thread picker, which starts with a maximum of 5.
        /// </summary>
        public decimal MaxThreadsMaximum
        {
            set
            {
                nudMaxThreads.Maximum = value;
            }
        }

        public decimal MaxThreadsValue
        {
            get
            {
                return nudMaxThreads.Value;
            }
            set
            {
                nudMaxThreads.Value = value;
            }
        }

        public decimal MaxCrawlDepthValue
        {
            get
            {
                return nudMaxCrawlDepth.Value;
            }
        }

        public decimal MaxUrlNumberValue
        {
            get
            {
                return nudMaxUrlNumber.Value;
            }
        }

        public void ShowMessageBox(string message, string title)
        {
            var result = EtoApp.Instance.ShowMessageBox(() => MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxType.Question, MessageBoxDefaultButton.Default));
            // Resets the result after the message, so a dialog closed later without OK does not
            // report an earlier value.
            DialogResult = DialogResult.None;
        }

        public string CrawlOptionsText
        {
            set
            {
                lnkCrawlOptions.Text = value;
            }
        }

        /// <summary>
        /// Mac places Cancel before OK, other platforms OK before Cancel; the options panel holds
        /// depth 1–10 (default 5), URLs 1–75000 in steps of 500, and threads 1–5.
        /// </summary>
        private void InitializeComponent()
        {
            this.Width = 750;

            this.DefaultButton = btnOK = new Button() { Size = new Size(112, 30) };
            this.AbortButton = btnCancel = new Button() { Size = new Size(112, 30) };
            this.AbortButton.Click += (sender, e) =>
            {
                this.Close();
            };

            var pnlButtons = new StackLayout()
            {
                Orientation = Orientation.Horizontal,
                Padding = new Padding(0, 12, 0, 0),
                Items =
                {
                    Platform.IsMac ? AbortButton : DefaultButton,
                    new Label { Width = 12 },
                    Platform.IsMac ? DefaultButton : AbortButton
                }
            };

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(lblExplain = new TextArea { ReadOnly = true, BackgroundColor = SystemColors.Control }, false),
                            new Label { Height = 20 },
                            new TableLayout
                            {
                                Spacing = new Size(12, 6),
                                Rows =
                                {
                                    new TableRow(new TableCell(lblUrl = new Label(), true), new TableCell(lblSessionName = new Label { Width = 190 }, false)),
                                    new TableRow(new TableCell(cmbAddress01 = new ComboBox(), true), new TableCell(txtSessionName01 = new TextBox { Width = 190 }, false)),
                                    new TableRow(new TableCell(cmbAddress02 = new ComboBox(), true), new TableCell(txtSessionName02 = new TextBox { Width = 190 }, false)),
                                    new TableRow(new TableCell(cmbAddress03 = new ComboBox(), true), new TableCell(txtSessionName03 = new TextBox { Width = 190 }, false)),
                                    new TableRow(new TableCell(cmbAddress04 = new ComboBox(), true), new TableCell(txtSessionName04 = new TextBox { Width = 190 }, false)),
                                    new TableRow(new TableCell(cmbAddress05 = new ComboBox(), true), new TableCell(txtSessionName05 = new TextBox { Width = 190 }, false))
                                }
                            },
                            new Label { Height = 20 },
                            new StackLayout
                            {
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                Items =
                                {
                                    new StackLayoutItem(lnkCrawlOptions = new LinkButton(), false),
                                    new Label { Height = 6 },
                                    new StackLayoutItem(pnlMiddle = new StackLayout
                                    {
                                        BackgroundColor = Colors.LightSteelBlue,
                                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                        Padding = 1,
                                        Items =
                                        {
                                            new StackLayoutItem(new StackLayout
                                            {
                                                BackgroundColor = SystemColors.Control,
                                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                Items =
                                                {
                                                    new TableLayout
                                                    {
                                                        Padding = new Padding(20, 12),
                                                        Rows =
                                                        {
                                                            new TableRow(
                                                                new TableCell(lblMaxCrawlDepth = new Label(), true),
                                                                new TableCell(nudMaxCrawlDepth = new NumericPicker
                                                                {
                                                                    DecimalPlaces = 0,
                                                                    Increment = 1,
                                                                    Maximum = 10,
                                                                    Minimum = 1,
                                                                    Value = 5
                                                                }, false)),
                                                            new TableRow(
                                                                new TableCell(lblMaxUrlNumber = new Label(), true),
                                                                new TableCell(nudMaxUrlNumber = new NumericPicker
                                                                {
                                                                    DecimalPlaces = 0,
                                                                    Increment = 500,
                                                                    Maximum = 75000,
                                                                    Minimum = 1,
                                                                    Value = 500
                                                                }, false)),
                                                            new TableRow(
                                                                new TableCell(lblMaxThreads = new Label(), true),
                                                                new TableCell(nudMaxThreads = new NumericPicker
                                                                {
                                                                    DecimalPlaces = 0,
                                                                    Increment = 1,
                                                                    Maximum = 5,
                                                                    Minimum = 1,
                                                                    Value = 1
                                                                }, false))
                                                        }
                                                    }
                                                }
                                            }, false)
                                        }
                                    }, false)
                                }
                            }
                        }
                    }, false),
                    new StackLayoutItem(pnlButtons, HorizontalAlignment.Right, false)
                }
            };
        }

        /// <summary>
        /// Pairs one address combo with its session-name box and works out that row's URL state.
        /// </summary>
        private class AddressUIRow
        {
            private ComboBox comboAddress { get; set; }
            private TextBox textBoxName { get; set; }

            public AddressUIRow(ComboBox comboAddress, TextBox textBoxName)
            {
                this.comboAddress = comboAddress;
                this.textBoxName = textBoxName;
            }

            /// <summary>
            /// Parsed again on every read and null when the text is not a usable address.
            /// </summary>
            public Uri BaseUri
            {
                get
                {
                    return UrlHelper.GetUriFromAddressString(comboAddress.Text);
                }
            }

            public string SessionName
            {
                get
                {
                    return textBoxName.Text;
                }
            }

            /// <summary>
            /// True only for non-blank text that does not parse, so an empty or whitespace-only row
            /// counts as unused, not as an error.
            /// </summary>
            public bool HasUrlErrors
            {
                get
                {
                    return BaseUri == null && !string.IsNullOrEmpty(comboAddress.Text.Trim());
                }
            }

            /// <summary>
            /// Each item uses the string as both key and text.
            /// </summary>
            public void FillCombo(string[] arrStr)
            {
                foreach (string c in arrStr)
                {
                    var item = new ListItem();
                    item.Key = c;
                    item.Text = c;
                    comboAddress.Items.Add(item);
                }
            }
        }
    }
}
