/*
 * Shows a feedback dialog where the user writes a description and may give an e-mail address, then
 * hands the sending to GiveFeedbackFormController. The controller reads the inputs and reports
 * problems through the IGiveFeedbackFormView members, each of which shows a message box. Send
 * itself never closes the dialog; it closes only through Cancel or CloseForm.
 */
using System;
using System.Text;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.EtoFormGui.Helpers;
using System.ComponentModel;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    public class GiveFeedbackForm : Dialog, IGiveFeedbackFormView
    {
        GiveFeedbackFormController controller;
        public GiveFeedbackForm():
            base()
        {
            // The controller gets the view before the controls are built. Translate and the event
            // wiring come after InitializeComponent because they use its controls.
            this.controller = new GiveFeedbackFormController(this);
            InitializeComponent();

            this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.Edit.ico");

            Translate();

            btnSend.Click += new EventHandler<EventArgs>(btnSend_Click);
            btnCancel.Click += new EventHandler<EventArgs>(btnCancel_Click);
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        void btnSend_Click(object sender, EventArgs e)
        {
            controller.Send();
        }

        private void Translate()
        {
            var resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.GiveFeedbackForm));
            this.Title = resources.GetString("$this.Text");
            // The explanation reads the resource key lblExplaination.Text from the WinForms form's
            // resources, not a key named after this control.
            this.richTxtExplaination.Text =resources.GetString("lblExplaination.Text");
            this.lblDescription.Text =resources.GetString("lblDescription.Text");
            this.btnSend.Text =resources.GetString("btnSend.Text");
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.cbEmail.Text = resources.GetString("cbEmail.Text");
            this.lblEMailUsage.Text = resources.GetString("lblEMailUsage.Text");
        }

        #region IGiveFeedbackFormView Members

        public string EMailText
        {
            get { return this.txtEMail.Text; }
        }

        public bool EmailChecked
        {
            get
            {
                // A null (undetermined) check state counts as unchecked.
                if (!this.cbEmail.Checked.HasValue)
                    return false;
                return this.cbEmail.Checked.Value;
            }
        }

        public void EMailSelect(int start, int length)
        {
            // Selects start to start + length; for example, start 2 and length 4 give the range 2
            // to 6.
            this.txtEMail.Selection = new Range<int>(start, start + length);
        }

        public void EMailError(string message)
        {
            MessageBox.Show(message, MessageBoxType.Error);
        }

        #endregion

        #region IGiveFeedbackFormView Members


        public string DescriptionText
        {
            get { return this.txtDescription.Text; }
        }

        public void DescriptionError(string message)
        {
            MessageBox.Show(message, MessageBoxType.Error);
        }

        #endregion

        #region IGiveFeedbackFormView Members

        public bool ShowMessageBoxTryCancel(string message, string title)
        {
            // Returns true only when the user presses OK; Cancel gives false.
            return this.ShowMessageBox(message, title, MessageBoxButtons.OKCancel, MessageBoxType.Question) == DialogResult.Ok;
        }

        public void ShowMessageBoxWarning(string message, string title)
        {
            this.ShowMessageBox(message, title, MessageBoxButtons.OK, MessageBoxType.Warning);
        }

        public void ShowMessageBoxError(string message, string title)
        {
            this.ShowMessageBox(message, title, MessageBoxButtons.OK, MessageBoxType.Error);
        }

        public void ShowMessageBoxInfo(string message, string title)
        {
            this.ShowMessageBox(message, title, MessageBoxButtons.OK, MessageBoxType.Information);
        }


        #endregion

        public DialogResult ShowMessageBox(string message, string title, MessageBoxButtons type, MessageBoxType icon)
        {
            // On macOS no parent window is passed, so the box isn't owned by this dialog;
            // elsewhere this dialog is its owner.
            return MessageBox.Show(Platform.IsMac ? null : this, message, title, type, icon, MessageBoxDefaultButton.OK);
        }

        public void CloseForm()
        {
            this.Close();
        }


        #region Designer Code

        /// <summary>
        /// The description editor and its stack item both expand, so the editor takes the extra
        /// height. In the button row Send stretches while Cancel keeps its natural width.
        /// </summary>
        private void InitializeComponent()
        {
            this.Size = new Size(500, 450);

            this.Content = new StackLayout
            {

                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding = CommonUIHelper.DefaultBorderPadding,
                Spacing = 18,
                Items = 
                {  
                    (richTxtExplaination = new RichTextArea {  ReadOnly = true,
                                        BackgroundColor=SystemColors.Control, Size = new Size(-1, 100)})

                    ,new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 3,
                        Items = 
                        {
                            (lblDescription = new Label { })
                            ,new StackLayoutItem(txtDescription = new RichTextArea { AcceptsReturn = true, Wrap=true,  AcceptsTab= true }, true)
                        }
                    }, true)
                
                    ,new StackLayout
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
                                Items=
                                {
                                    (txtEMail = new TextBox {})
                                }
                            }
                            ,(lblEMailUsage = new Label { })
                        }
                    }

                    ,new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment =HorizontalAlignment.Stretch,
                        Padding = new Padding(0, 12, 0,  0),
                        Spacing = 12,
                        Items =
                        {
	    
                            new StackLayoutItem(btnSend = new Button { }, true)
                            ,new StackLayoutItem(btnCancel = new Button { }, false)
                        }
                    }
                }
            };
        }

        #endregion

        private RichTextArea richTxtExplaination;
        private TextBox txtEMail;
        private CheckBox cbEmail;
        private Label lblDescription;
        private RichTextArea txtDescription;
        private Button btnSend;
        private Button btnCancel;
        private Label lblEMailUsage;
    }
}
