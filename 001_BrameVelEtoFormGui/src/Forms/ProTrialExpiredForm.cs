/*
 * Shows a borderless dialog with two large buttons: the professional button is the default button
 * and the community button is the abort button. The constructor builds the layout, creates the
 * ProTrialExpiredFormController with this view, applies the action-button theme to the
 * professional button and focuses it. Label and button texts come in through setter properties.
 * Only the professional button records an outcome, setting DialogResult to Ok and the controller's
 * Result to true before closing. The community button just closes, which leaves Cancel.
 */
using System;
using EtoImage = Eto.Drawing.Image;
using EtoSize = Eto.Drawing.Size;
using EtoIcon = Eto.Drawing.Icon;
using Eto.Drawing;

using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Helpers;
using BrameVel.EtoFormGui.ObjectModel;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Forms
{
    public class ProTrialExpiredForm : Dialog, IProTrialExpiredFormView
    {

        private ProTrialExpiredFormController controller;

        public ProTrialExpiredForm()
        {

            // Builds the controls first, because the theming and focus calls below use
            // btnProfessional.
            InitializeComponent();
            controller = new ProTrialExpiredFormController(this);
         
            ThemeManager.SetActionButtomTheme(btnProfessional, ThemeManager.CurrentTheme.ActionButton);

            btnProfessional.Focus();

            this.DefaultButton.Click += DefaultButton_Click;

        }

        private Eto.Forms.DialogResult result = Eto.Forms.DialogResult.Cancel;

        public Eto.Forms.DialogResult DialogResult
        {
            get { return result; }
            set { result = value; }
        }

        private void DefaultButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = Eto.Forms.DialogResult.Ok;
            controller.Result = true;
            Close();
        }

        #region UI creation

        private Label lblTitle;
        private Label lblHeader;
        private Label lblContinueCommunity;
        private Button btnProfessional;
        private Button btnCommunity;


        public string Heading {

            get { return lblHeader.Text;}
            set
            {
                lblHeader.Text = value;
            }
        }


        public string Message
        {
            get { return lblContinueCommunity.Text; }
            set {

                lblContinueCommunity.Text = value;
            }
        }



        public string LabelTitleText
        {
            set { lblTitle.Text = value; }
        }

        public string ButtonCommunityText
        {
            set { btnCommunity.Text = value; }
        }

        public string ButtonProfessionalText
        {
            set { btnProfessional.Text = value; }
        }
  





        /// <summary>
        /// The fixed 620x370 window has no frame; the null items in the text stack separate the
        /// title and header from the message.
        /// </summary>
        private void InitializeComponent()
        {

            Size = new EtoSize(620, 370);
            this.WindowStyle = WindowStyle.None;



            btnProfessional = new Button()
            {
                Height = 54,
                Font = new Font(SystemFonts.Default().Family.Name, 12, FontStyle.Bold),
            };

            btnCommunity = new Button()
            {
                Height = 54,
                BackgroundColor = Color.FromRgb(0xe0e0d9),
                Font = new Font(SystemFonts.Default().Family.Name, 10, FontStyle.None),
            };



            this.DefaultButton = btnProfessional;
            this.AbortButton = btnCommunity;
            this.AbortButton.Click += (sender, e) => { this.Close(); };




            StackLayout buttonsPanel = new StackLayout
            {
                Orientation = Orientation.Horizontal,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 12,
                Items =
                {
                    new StackLayoutItem{ Control =  AbortButton, Expand = true},
                    new StackLayoutItem{ Control =  DefaultButton, Expand = true}
                }
            };

            this.BackgroundColor = ThemeManager.DefaulDialogtBackColor;

            StackLayout container = new StackLayout
            {

                HorizontalContentAlignment = HorizontalAlignment.Stretch,

                VerticalContentAlignment = VerticalAlignment.Stretch,
                BackgroundColor = ThemeManager.DefaulDialogtBackColor,
                Padding = 2,
                
                Items =
                {
                    new StackLayoutItem
                    {
                        Control = new StackLayout
                        {                      
                            BackgroundColor = ThemeManager.DefaulDialogtBackColor,
                            HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            VerticalContentAlignment = VerticalAlignment.Stretch,
                            Padding = 4,

                            Items =
                            {
                                new StackLayoutItem
                                {
                                    Control = new StackLayout
                                    {
                                         BackgroundColor = ThemeManager.DefaulDialogtBackColor,
                                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                        VerticalContentAlignment = VerticalAlignment.Stretch,
                                        Padding = 6,
                                        
                                        Items =
                                        {
                                            
                                            new StackLayoutItem
                                            {
                                               Control  = new StackLayout ()
                                               {
                                                 HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                                 Padding = 6,
                                                 Spacing = 5,
                                                 Items = 
                                                
                                                {
                                                   new StackLayoutItem
                                                   {
                                                   Control = this.lblTitle = new Label
                                                   {
                                                          Font = new Font(SystemFonts.Default().Family.Name, 15.75f, FontStyle.Bold),
                                                          TextColor = Color.FromArgb(71, 70, 69),
                                                          TextAlignment = TextAlignment.Center,
                                                   }
                                                   , Expand = false
                                                   },
                                                        new StackLayoutItem
                                                   {
                                                   Control = this.lblHeader = new Label
                                                   {
                                                         Font = new Font(SystemFonts.Default().Family.Name, 15.75f, FontStyle.None),
                                                         TextColor = Color.FromArgb(71, 70, 69),
                                                         TextAlignment = TextAlignment.Center,
                                                   }
                                                   , Expand = false
                                                   },
                                                   null,
                                                      new StackLayoutItem
                                                   {
                                                   Control = this.lblContinueCommunity = new Label
                                                   {
                                                             Font = new Font(SystemFonts.Default().Family.Name, 12, FontStyle.None),
                                                             TextColor = Color.FromArgb(71, 70, 69),
                                                   }
                                                   , Expand = false
                                                   },
                                                   null

                                                }
                                                              
                                                  
                                               }
                                                ,Expand = true},
                                            
                                            

                                            new StackLayoutItem
                                            {
                                               Control = buttonsPanel,
                                               Expand = false
                                            }

                                        }
                                    },
                                 Expand= true
                                }
                            }
                        },
                        Expand = true

                    }
                }
            };
            this.Content = container;

        }


        #endregion

    }
}
