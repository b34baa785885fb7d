/*
 * Shows a dialog that reports an exception and lets the user add a description and an e-mail
 * address, then send a report through ExceptionBoxController. The controller reads those inputs
 * and flags problems through the IExceptionBoxView members. The outcome is kept in a private
 * DialogResult field. It is Abort by default, Ignore for a recoverable ControlledException, and
 * later whatever the controller sets through SetDialogResult. Pressing Send runs the controller
 * and closes the dialog, unless EMailSetError was called during that send; the eMailRejected flag
 * records that call.
 */
using System;
using System.Text;
using System.ComponentModel;
using BrameVel.WinFormGui.Forms;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Resources;
using BrameVel.EtoFormGui.Helpers;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    public class ExceptionBox : Dialog, IExceptionBoxView
    {
        private readonly ExceptionBoxController controller;

        public ExceptionBox()
            : this(null)
        {
        }

        public ExceptionBox(Exception exception)
        {
            controller = new ExceptionBoxController(this, exception);
            InitializeComponent();

            this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.head-BrameVelChameleon.ico");

            // Translate and the event wiring below use the controls created in
            // InitializeComponent, so they must come after it; before that call the control fields
            // are null.
            Translate();

            btnSend.Click += new EventHandler<EventArgs>(btnSend_Click);
           
            ThemeManager.SetActionButtomTheme(btnSend, ThemeManager.CurrentTheme.ActionButton);
            // Only a ControlledException with CanRecover switches the result to Ignore. Any other
            // exception, including null, keeps the Abort default.
            var controlledEx = exception as ControlledException;
            if (controlledEx != null)
            {
                if (controlledEx.CanRecover)
                {
                    this.DialogResult = DialogResult.Ignore;
                }
            }
        }

        /// <summary>
        /// Starts as Abort, so a dialog closed without any later change reports the unrecoverable
        /// outcome.
        /// </summary>
        private DialogResult result = DialogResult.Abort;

        /// <summary>
        /// Set by EMailSetError while controller.Send runs and read right after it by
        /// btnSend_Click. It is reset before each send so that a rejection from an earlier click
        /// doesn't keep the box open.
        /// </summary>
        private bool eMailRejected;

        /// <summary>
        /// Any retry prompt or error the controller shows happens inside Send; the box closes
        /// after it unless Send rejected the address, which stays open for correction.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            eMailRejected = false;
            controller.Send();
            if (!eMailRejected)
                this.Close();
        }

        /// <summary>
        /// Backed by the result field, which the constructor and SetDialogResult write.
        /// </summary>
        public DialogResult DialogResult  
        {
            get
            {
                return this.result;
            }

            set
            {
                this.result = value;
            } 
        }

        protected string Explanation
        {
            get { return this.richTxtExplanation.Text; }
            set { this.richTxtExplanation.Text = value; }
        }

        private void Translate()
        {
            // Texts come from the resources of the WinForms ExceptionBox type, so both forms share
            // the same localized strings and resource keys.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.ExceptionBox));
            this.Title = resources.GetString("$this.Text");
            this.richTxtExplanation.Text = resources.GetString("richTxtExplanation.Text");
            this.lblDescription.Text = resources.GetString("lblDescription.Text");
            this.lblDescriptionExplained.Text = resources.GetString("lblDescriptionExplained.Text");
            this.btnSend.Text = resources.GetString("btnSend.Text");
            this.cbEmail.Text = resources.GetString("cbEmail.Text");
            this.lblEMailUsage.Text = resources.GetString("lblEMailUsage.Text");
        }

        #region IExceptionBoxView Members

        public string EMailText
        {
            get { return txtEMail.Text; }
            set { txtEMail.Text = value; }
        }

        public bool EMailEnabled
        {
            set { this.txtEMail.Enabled = value; }
        }

        public bool EmailChecked
        {
            get 
            {
                // Checked is a nullable bool, and an undetermined (null) state counts as
                // unchecked.
                if (!this.cbEmail.Checked.HasValue)
                    return false;
                return this.cbEmail.Checked.Value;
            }
        }

        public void EMailSelect(int pos, int length)
        {
            // The selection spans pos to pos + length; for example, pos 5 and length 3 give the
            // range 5 to 8.
            this.txtEMail.Selection = new Range<int>(pos, pos + length);
        }

        public void EMailSetError(string errorMsg)
        {
            // Marks the address as rejected, so btnSend_Click leaves the dialog open for
            // correction once Send returns.
            eMailRejected = true;
            MessageBox.Show(errorMsg, MessageBoxType.Error);
        }
        /// <summary>
        /// Errors are only shown as message boxes and nothing is kept on the control, so there is
        /// nothing to clear.
        /// </summary>
        public void EMailCancelError()
        {
        }
        #endregion

        #region IExceptionBoxView Members


        public string DescriptionText
        {
            get { return txtDescription.Text; }
        }

        public void DescriptionSetError(string errorMsg)
        {
            MessageBox.Show(errorMsg, MessageBoxType.Error);
        }

        public void DescriptionCancelError()
        {
        }

        #endregion

        #region IExceptionBoxView Members

        public bool ShowMessageBoxRetry(string body, string title)
        {
            // Returns true only when the user picks Yes; No gives false.
            if (MessageBox.Show(this, body, title, MessageBoxButtons.YesNo, MessageBoxType.Question, MessageBoxDefaultButton.Yes)
                == DialogResult.Yes)
                return true;
            return false;
        }

        public void ShowMessageBoxError(string body, string title)
        {
            MessageBox.Show(this, body, title, MessageBoxButtons.OK, MessageBoxType.Error, MessageBoxDefaultButton.Default);
        }

        public void ShowMessageBoxInfo(string body, string title)
        {
            MessageBox.Show(this, body, title, MessageBoxButtons.OK, MessageBoxType.Information, MessageBoxDefaultButton.Default);
        }

        /// <summary>
        /// true maps to Ignore and false to Abort, the same two outcomes the constructor chooses
        /// between.
        /// </summary>
        public void SetDialogResult(bool canSurvive)
        {
            if (canSurvive)
                this.DialogResult = DialogResult.Ignore;
            else
                this.DialogResult = DialogResult.Abort;
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Builds a vertical stack of the read-only explanation, then the description label, editor
        /// and hint, then the Send button, then the e-mail check box with its indented text box and
        /// usage label. On macOS a height of -1 lets the dialog size itself; elsewhere the height
        /// is fixed at 496. The check box starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.Size = new Size(600, Platform.IsMac ? -1 : 496);

            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = 12,
                Spacing = 18,
                Items = 
	            {
                    (richTxtExplanation = new RichTextArea { ReadOnly=true,
                                BackgroundColor=SystemColors.Control,  Size =  new Size(-1, 120)})
                    ,

                    new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing=3,
                        Items =
                        {
                            (lblDescription = new Label { })
                            ,(txtDescription = new RichTextArea {
                                Size =  new Size(-1, 120), AcceptsReturn=true, Wrap=true, AcceptsTab=true })
                            ,(lblDescriptionExplained = new Label { })
                                    
                        }
                    },
                
                    null,

                    new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Padding = new Padding(20, 0),
                        Items =
                        {
                            (btnSend = new Button { })
                        }
                    },
                    

                    null,

                    new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 3,
                        Items=
                        {
                    (cbEmail = new CheckBox { Checked = true })
                            ,new StackLayout
                            {
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                Padding = new Padding(18,0,0,0),
                                Items = 
                                {
                        (txtEMail = new TextBox { })
                                }
                            }
                ,
                        (lblEMailUsage = new Label { })
                        }
                    }
                }
            };
        }

        #endregion

        private RichTextArea richTxtExplanation;
        private Button btnSend;
        private TextBox txtEMail;
        private RichTextArea txtDescription;
        private Label lblDescription;
        private CheckBox cbEmail;
        private Label lblEMailUsage;
        private Label lblDescriptionExplained;
    }
}
