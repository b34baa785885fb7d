/*
 * Runs a three-screen activation dialog: code entry, success and error. The constructor creates an
 * ActivationCodeFormController with this form as its view, builds all three panels, applies
 * translated text, and wires the button clicks to controller calls. The controller switches
 * screens through the Wizard_ methods, reads the typed code through ActivationCodeText, and sets
 * error text through the write-only properties. OnError, OnSucces and SafeInvokeCommand post their
 * callbacks to SafeEtoGui.UIContext, so work finished elsewhere updates the controls from that
 * context.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.FrameworkForms;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    public class ActivationCodeForm : Eto.Forms.Dialog, IActivationCodeFormView
    {
        /// <summary>
        /// Holds a reference back to this form; created first in the constructor so the controller
        /// exists before any handler or OnLoad can call it.
        /// </summary>
        private ActivationCodeFormController controller;

        private Eto.Forms.Panel tabActivate;
        private Eto.Forms.Panel tabCheckLicense;

        private Eto.Forms.Button btnGetAnActivationCode;
        private Eto.Forms.TextBox txtActivationCode;
        private Eto.Forms.Button btnActivateProfessionalEdition;
        private Eto.Forms.Label lblExplanation;
        private Eto.Forms.Label labelGreetings;
        private Eto.Forms.Button btnFinish;
        private Eto.Forms.Label lblCongratulations;
        private Eto.Forms.ProgressBar prgBarWait;
        private Eto.Forms.Panel tabError;
        private Eto.Forms.Label lblError;
        private Eto.Forms.Button btnTryAgain;
        private Eto.Forms.Label lblErrorFormTitle;
        private Eto.Forms.Label lblErrorTitle;
        private Eto.Forms.Label lblActivationCode;
        private Eto.Forms.ImageView imvGreenCheck;

        private Eto.Drawing.Bitmap bmpGreenCheck;
        private Eto.Drawing.Bitmap bmpPrevious;
        
        public ActivationCodeForm()
        {
            controller = new ActivationCodeFormController(this);

            // The bitmaps must load before InitializeComponent, which puts bmpGreenCheck into
            // imvGreenCheck and bmpPrevious onto btnTryAgain; loaded afterwards, both controls
            // would keep null images.
            bmpGreenCheck = Eto.Drawing.Bitmap.FromResource(@"BrameVel.EtoFormGui.Images.TickGreen.png");
            bmpPrevious = Eto.Drawing.Bitmap.FromResource(@"BrameVel.EtoFormGui.Images.16_arrow_previous.png");

            this.InitializeComponent();

            this.Icon = Eto.Drawing.Icon.FromResource(@"BrameVel.EtoFormGui.Images.GreenCheck.ico");

            ThemeManager.SetActionButtomTheme(this.btnActivateProfessionalEdition, ThemeManager.CurrentTheme.ActionButton);
            ThemeManager.SetActionButtomTheme(this.btnFinish, ThemeManager.CurrentTheme.ActionButton);

            // Translate runs after InitializeComponent because it writes into labels and buttons
            // that only exist once that method has built them.
            this.Translate();

            this.btnTryAgain.Click += this.btnTryAgain_Click;
            this.btnGetAnActivationCode.Click += this.btnGetAnActivationCode_Click;
            this.btnFinish.Click += this.btnFinish_Click;
            this.btnActivateProfessionalEdition.Click += this.btnActivateProfessionalEdition_Click;
            this.tabActivate.Shown += this.tabActivate_Shown;
        }

        private void Translate()
        {
            // Strings are looked up under the WinForms ActivationCodeForm type, so this dialog
            // reuses that form's resource keys. Only Title falls back to an empty string when a
            // key is missing; the other controls take whatever GetString returns.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(global::BrameVel.WinFormGui.FrameworkForms.ActivationCodeForm));

            this.Title = resources.GetString("$this.Text") ?? String.Empty;

            this.lblActivationCode.Text = resources.GetString("lblActivationCode.Text");
            this.lblExplanation.Text = resources.GetString("lblExplanation.Text");
            this.txtActivationCode.PlaceholderText = resources.GetString("txtActivationCode.Watermark");
            this.btnGetAnActivationCode.Text = resources.GetString("btnGetAnActivationCode.Text");
            this.btnActivateProfessionalEdition.Text = resources.GetString("btnActivateProfessionalEdition.Text");

            this.lblCongratulations.Text = resources.GetString("lblCongratulations.Text");
            this.labelGreetings.Text = resources.GetString("labelGreetings.Text");
            this.btnFinish.Text = resources.GetString("btnFinish.Text");

            this.lblErrorFormTitle.Text = resources.GetString("lblErrorFormTitle.Text");
            this.lblErrorTitle.Text = resources.GetString("lblErrorTitle.Text");
            this.lblError.Text = resources.GetString("lblError.Text");
            this.btnTryAgain.Text = resources.GetString("btnTryAgain.Text");
        }

        /// <summary>
        /// Each Wizard_ method swaps the whole dialog Content to one prebuilt panel and makes that
        /// panel's main button the default for Enter. AbortButton is cleared, so Escape is bound to
        /// no button on any screen.
        /// </summary>
        public void Wizard_AskForActivationCode()
        {
            this.Content = tabActivate;
            this.DefaultButton = btnActivateProfessionalEdition;
            this.AbortButton = null;
        }


        public void Wizard_End()
        {
            this.Content = tabCheckLicense;
            this.DefaultButton = btnFinish;
            this.AbortButton = null;
        }

        public void Wizard_Error()
        {
            this.Content = tabError;
            this.DefaultButton = btnTryAgain;
            this.AbortButton = null;
        }

        /// <summary>
        /// The error properties are write-only, so the controller can fill the error screen but
        /// cannot read the labels back.
        /// </summary>
        public string ErrorTitleText
        {
            set => lblErrorTitle.Text = value;
        }

        public string ErrorText
        {
            set => lblError.Text = value;
        }

        public string ActivationCodeText
        {
            get => txtActivationCode.Text;
        }

        public void ClearActivationCodeError()
        {
        }

        /// <summary>
        /// The exception is captured by the lambda rather than passed through the post's state
        /// argument, which stays null.
        /// </summary>
        public void OnError(Action<Exception> onError, Exception e)
        {
            SafeEtoGui.SafePost(SafeEtoGui.UIContext, (state) =>
            {
                onError(e);
            }, null);
        }

        public void OnSucces(Action onSuccess)
        {
            SafeEtoGui.SafePost(SafeEtoGui.UIContext, (state) =>
            {
                onSuccess();
            }, null);
        }

        public void SetActivationCodeError(string error)
        {
            Eto.Forms.MessageBox.Show(error, Eto.Forms.MessageBoxType.Error);
        }

        public void SafeInvokeCommand(Action action)
        {
            SafeEtoGui.SafePost(SafeEtoGui.UIContext, (state) =>
            {
                action();
            }, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The controller is notified only after base.OnLoad, once the dialog has loaded its
            // controls.
            this.controller.OnFormLoad();
        }

        private void Textbox_Enter(object sender, EventArgs e)
        {
            var textBox = sender as Eto.Forms.TextBox;
            if (textBox == null || textBox.Text.Trim().Length == 0)
                return;
            textBox.SelectAll();
        }

        private void txtActivationCode_TextChanged(System.Object sender, System.EventArgs e)
        {
        }

        private void btnActivateProfessionalEdition_Click(System.Object sender, System.EventArgs e)
        {
            this.controller.ActivateProfessionalEdition();
        }

        private void btnFinish_Click(System.Object sender, System.EventArgs e)
        {
            // Finish closes the dialog directly, without calling the controller.
            this.Close();
        }

        private void btnTryAgain_Click(System.Object sender, System.EventArgs e)
        {
            this.controller.TryAgain();
        }

        private void tabActivate_Shown(System.Object sender, System.EventArgs e)
        {
            // When the entry panel raises Shown, its inputs are re-enabled and the progress bar is
            // hidden, undoing any earlier disabled state.
            this.EnableDisableGetActivationCodeTabControls(true);
        }

        /// <summary>
        /// Passing true shows the input controls and hides the progress bar. Passing false disables
        /// the code box and the activate button and shows the indeterminate progress bar in their
        /// place.
        /// </summary>
        public void EnableDisableGetActivationCodeTabControls(bool enable)
        {
            this.prgBarWait.Visible = !enable;
            this.btnActivateProfessionalEdition.Enabled = enable;
            this.txtActivationCode.Enabled = enable;
        }

        private void btnGetAnActivationCode_Click(System.Object sender, System.EventArgs e)
        {
            // controller.NewMethod runs before the dialog closes, so anything it does happens
            // while the form is still open.
            controller.NewMethod();
            base.Close();
        }
        /// <summary>
        /// Builds three panels, each a padded column of content above a row of buttons. Only
        /// tabActivate becomes Content here; tabCheckLicense and tabError stay in fields until
        /// Wizard_End or Wizard_Error shows them. Font sizes are larger when Platform.IsMac is
        /// true, for example 16.5 instead of 13 on the two main buttons. Null stack items act as
        /// spacers, and each button row pairs its button with an empty expanding slot to keep the
        /// button on one side.
        /// </summary>
        private void InitializeComponent()
        {
            this.Width = 646;
            this.Height = 459;
            this.BackgroundColor = Colors.White;

            // setup controls

            this.btnGetAnActivationCode = new Eto.Forms.Button { Height = 54, Font = Eto.Drawing.SystemFonts.Default(this.Platform.IsMac ? 13.5F : 10.75F) };
            this.btnActivateProfessionalEdition = new Eto.Forms.Button { Height = 54, BackgroundColor = Colors.Lime,
                    Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, this.Platform.IsMac ? 16.5F : 13F, Eto.Drawing.FontStyle.Bold)
            };
            this.btnFinish = new Eto.Forms.Button {  Height = 54, BackgroundColor = Colors.Lime,
                Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, this.Platform.IsMac ? 16.5F : 13F, Eto.Drawing.FontStyle.Bold)
            };
            this.btnTryAgain = new Eto.Forms.Button { Height = 54, Font = Eto.Drawing.SystemFonts.Default(this.Platform.IsMac ? 13.5F : 10.75F), Image = this.bmpPrevious };

            this.DefaultButton = this.btnActivateProfessionalEdition;

            var statuLayoutButtonsPanel = new StackLayout {
                Orientation = Eto.Forms.Orientation.Horizontal,
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Spacing = 20,
                Items = {
                    new StackLayoutItem(this.btnGetAnActivationCode, expand: true),
                    new StackLayoutItem(this.btnActivateProfessionalEdition, expand: true),
                }
            };

            var statuLayoutButtonsPanel2 = new StackLayout
            {
                Orientation = Eto.Forms.Orientation.Horizontal,
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Spacing = 20,
                Items = {
                    new StackLayoutItem(null /* left space */, expand: true),
                    new StackLayoutItem(this.btnFinish, expand: true),
                }
            };

            var statuLayoutButtonsPanel3 = new StackLayout
            {
                Orientation = Eto.Forms.Orientation.Horizontal,
                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                Spacing = 20,
                Items = {
                    new StackLayoutItem(this.btnTryAgain, expand: true),
                    new StackLayoutItem(null /* right space */, expand: true),
                }
            };

            this.tabActivate = new Panel {
                Content = new StackLayout {
                    HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                    VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                    Padding = CommonUIHelper.DefaultBorderPadding,
                    Items = {
                        new StackLayoutItem(new StackLayout {
    		                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                            VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                            Padding = new Eto.Drawing.Padding(6, 6, 6, this.Platform.IsMac ? 0 : 6),
                            Spacing = 3,
    		                Items = {
    	                        new StackLayoutItem(this.lblActivationCode = new Label { Width = 600, TextColor = Color.FromArgb(255, 128, 0), TextAlignment = Eto.Forms.TextAlignment.Center,
                                    Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, this.Platform.IsMac ? 23F : 17, Eto.Drawing.FontStyle.Bold) }, expand: false),
    							null /* space */,
                                new StackLayoutItem(this.lblExplanation = new Eto.Forms.Label { Width = 600,
                                    Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Label().Family.Name, this.Platform.IsMac ? 12F : 9.75F) }, expand: false),
                                null /* space */,
                                new StackLayoutItem(this.txtActivationCode = new Eto.Forms.TextBox { TextAlignment = Eto.Forms.TextAlignment.Center }, expand: false),
                                null /* space */,
                                new StackLayoutItem(this.prgBarWait = new Eto.Forms.ProgressBar { Visible = false, Indeterminate = true }, expand: false),
                                null /* space */,
    						},
    					}, expand: true
    	                ),
                        new StackLayoutItem(statuLayoutButtonsPanel, expand: false),
		            },
		        },
	        };


            this.tabCheckLicense = new Panel
            {
                Content = new StackLayout
                {
                    HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                    VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                    Padding = CommonUIHelper.DefaultBorderPadding,
                    Items = {
                        
                        new StackLayoutItem(new StackLayout
                        {
    		                HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                            VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                            Padding = new Eto.Drawing.Padding(6, 6, 6, this.Platform.IsMac ? 0 : 6),
    		                Items = {
                                new StackLayoutItem(new StackLayout
                                {
                                    Orientation = Eto.Forms.Orientation.Horizontal,
                                    Spacing = 12,
                                    Items = {
                                        new StackLayoutItem(this.imvGreenCheck = new ImageView() { Image = this.bmpGreenCheck }, expand: false),
                                        new StackLayoutItem(this.lblCongratulations = new Label { Width = 600, TextColor = Colors.LimeGreen, Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, 40, Eto.Drawing.FontStyle.Bold) }, expand: false)
                                    },
                                }, expand: false),
                                null /* space */,
                                new StackLayoutItem(this.labelGreetings = new Eto.Forms.Label { Width = 600, TextAlignment = TextAlignment.Center,
                                    Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, 12, Eto.Drawing.FontStyle.Bold) }, expand: false),
                                null /* space */,
    						},
    					}, expand: true
	                    ),
                        new StackLayoutItem(statuLayoutButtonsPanel2, expand: false),
		            },
		        },
	        };

            this.tabError = new Panel {
                Content = new StackLayout {
                    HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                    VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                    Padding = CommonUIHelper.DefaultBorderPadding,
                    Items = {
                        new StackLayoutItem(new StackLayout {
		                    HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
                            VerticalContentAlignment = Eto.Forms.VerticalAlignment.Stretch,
                            Padding = new Eto.Drawing.Padding(6, 6, 6, this.Platform.IsMac ? 0 : 6),
		                    Items = {
		                        new StackLayoutItem( this.lblErrorFormTitle = new Eto.Forms.Label { Width = 600, TextColor = Colors.Red,
                                    Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, 40, Eto.Drawing.FontStyle.Bold) }, expand: false),
                                null /* space */,
                                new StackLayoutItem(this.lblErrorTitle = new Eto.Forms.Label { Width = 600,
                                    Font = new Eto.Drawing.Font(Eto.Drawing.SystemFonts.Default().Family.Name, 12, Eto.Drawing.FontStyle.Bold) }, expand: false),
                                new StackLayoutItem(this.lblError = new Eto.Forms.Label { Width = 600 } , expand: false),
                                null /* space */,
    						},
    					}, expand: true
	                    ),
                        new StackLayoutItem(statuLayoutButtonsPanel3, expand: false),
		            },
		        },
	        };

            this.Content = tabActivate;
        }
    }
}
