/*
 * Lets the user either name a new project or pick one from the application's project list, then
 * passes the chosen name to StartProjectFormController. The controller is assigned only through
 * the IView Controller setter, and the load, closing and validation logic all use it, so it must
 * be set before they run. StartProjectForm_Load fills the list and picks the starting mode from
 * StartAs. The radio handlers keep the two choices exclusive and enable OK for a valid name or a
 * selection. OK records the name, sets Ok and closes; any other close in CustomStart mode asks for
 * confirmation.
 */
using System;
using System.ComponentModel;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.FrameworkForms;
using BrameVel.WinFormGui.Resources;
using BrameVel.EtoFormGui.Helpers;
using Eto.Forms;
using Eto.Drawing;

namespace BrameVel.EtoFormGui.FrameworkForms
{
    public class StartProjectForm : Dialog, IStartProjectFormView, IView
    {
        #region Member Variables
        StartProjectFormController controller;
        private RadioButton rbNewProject;
        private RadioButton rbExistingProject;
        private TextBox txtNewProject;
        private ListBox lvExistingProjects;
        private Button btnOK;
        #endregion

        #region Member Methods
        public StartProjectForm()
        {
            InitializeComponent();

            this.Icon = Eto.Drawing.Icon.FromResource("BrameVel.EtoFormGui.Images.BrameVelChameleon.ico");

            Translate();

            // DefaultButton is the btnOK instance set in InitializeComponent, so this wires the OK
            // handler; the double-click handler reuses that handler too.
            this.DefaultButton.Click += new EventHandler<EventArgs>(btnOK_Click);
            this.txtNewProject.TextChanged += new EventHandler<EventArgs>(txtNewProject_TextChanged);
            this.rbNewProject.CheckedChanged += new EventHandler<EventArgs>(rbNewProject_CheckedChanged);
            this.rbExistingProject.CheckedChanged += new EventHandler<EventArgs>(rbExistingProject_CheckedChanged);
            this.lvExistingProjects.SelectedIndexChanged += new EventHandler<EventArgs>(lvExistingProjects_SelectedIndexChanged);
            this.lvExistingProjects.MouseDoubleClick += new EventHandler<MouseEventArgs>(lvExistingProjects_DoubleClick);
            this.Closing += new EventHandler<CancelEventArgs>(StartProjectForm_Closing);
        }

        /// <summary>
        /// A close with result Ok, or in any mode other than CustomStart, goes through. In
        /// CustomStart the user must confirm, No is the default button, and answering No cancels
        /// the close.
        /// </summary>
        void StartProjectForm_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.Ok)
                return;

            if (controller.StartAs != StartProjectFormController.StartMode.CustomStart)
                return;

            if (controller.StartAs == StartProjectFormController.StartMode.CustomStart)
            {
                var answer = MessageBox.Show(this, Strings.StartProjectMessageConfirmClosure, Strings.MessageTitleConfirmClosure, MessageBoxButtons.YesNo, MessageBoxType.Question, MessageBoxDefaultButton.No);
                if (answer == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        public void StartProjectForm_Load(object sender, EventArgs e)
        {
            // Each list item keeps its Project in Tag, so btnOK_Click can read the name back from
            // the selection.
            ProjectCollection projects = TheApp.Instance.Projects;
            foreach (Project project in projects)
            {
                ImageListItem item = new ImageListItem();
                item.Text = project.Name;
                item.Tag = project;
                item.Image = bmpDatabase;
                lvExistingProjects.Items.Add(item);
            }


            // New-project mode applies for NewStart, or for CustomStart when there is no project
            // to choose. The existing-project option stays enabled only under NewStart, so
            // CustomStart with an empty list forces a new name.
            if (controller.StartAs == StartProjectFormController.StartMode.NewStart || (controller.StartAs == StartProjectFormController.StartMode.CustomStart && projects.Count == 0))
            {
                this.rbNewProject.Checked = true;
                this.rbExistingProject.Checked = false;

                this.rbExistingProject.Enabled = controller.StartAs == StartProjectFormController.StartMode.NewStart;
                this.lvExistingProjects.Enabled = false;
                if (controller.StartAs == StartProjectFormController.StartMode.CustomStart && projects.Count == 0)
                {
                    // Prefills a default name and selects all of it so typing replaces it. OK is
                    // enabled only if that text is non-empty.
                    this.txtNewProject.Text = Strings.StartProjectMyFirstProject;
                    this.btnOK.Enabled = this.txtNewProject.Text.Length > 0;
                    this.txtNewProject.SelectAll();
                }
                this.txtNewProject.Focus();
                return;
            }

            // Otherwise the form starts in existing-project mode with the name box disabled.
            this.rbNewProject.Checked = false;
            this.txtNewProject.Enabled = false;
            this.rbExistingProject.Checked = true;

        }

        private void rbNewProject_CheckedChanged(object sender, EventArgs e)
        {
            // Each handler acts only on the check, not the uncheck. The two radio buttons are
            // created without a shared group, so each handler unchecks the other itself.
            if (!this.rbNewProject.Checked)
                return;
            this.rbExistingProject.Checked = false;
            this.txtNewProject.Enabled = true;
            this.txtNewProject.BackgroundColor = SystemColors.ControlBackground;
            this.txtNewProject.Focus();
            this.lvExistingProjects.Enabled = false;
            string message;
            // Re-runs name validation on switching back, since the text may not be a valid name.
            // The validation message is not used here.
            bool valid = controller.IsValidPrjName(this.txtNewProject.Text, out message);
            this.btnOK.Enabled = valid;
        }

        private void rbExistingProject_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbExistingProject.Checked)
                return;
            this.rbNewProject.Checked = false;
            this.txtNewProject.Enabled = false;
            this.txtNewProject.BackgroundColor = SystemColors.Control;
            this.lvExistingProjects.Enabled = true;
            // OK stays disabled until SelectedIndexChanged reports a selection.
            this.btnOK.Enabled = false;
        }

        private void txtNewProject_TextChanged(object sender, EventArgs e)
        {
            string message;
            bool valid = controller.IsValidPrjName(this.txtNewProject.Text, out message);
            this.btnOK.Enabled = valid;
        }

        private void lvExistingProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex -1 means nothing is selected.
            this.btnOK.Enabled = lvExistingProjects.SelectedIndex != -1;
        }

        private void lvExistingProjects_Click(object sender, EventArgs e)
        {
            this.btnOK.Enabled = lvExistingProjects.SelectedIndex != -1;
        }

        private void lvExistingProjects_DoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click with no selection does nothing; otherwise it acts like OK.
            if (lvExistingProjects.SelectedIndex != -1)
                btnOK_Click(sender, e);
        }

        #endregion

        #region IStartProjectFormView Members
        /// <summary>
        /// Defaults to Cancel, so any close not made through OK counts as unconfirmed and triggers
        /// the CustomStart prompt.
        /// </summary>
        DialogResult result = DialogResult.Cancel;
        public DialogResult DialogResult
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        #endregion
        private void Translate()
        {
            // Texts come from the WinForms StartProjectForm resources; the default button uses the
            // btnOK.Text key.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrameVel.WinFormGui.FrameworkForms.StartProjectForm));
            this.Title = resources.GetString("$this.Text");
            this.rbNewProject.Text = resources.GetString("rbNewProject.Text");
            this.rbExistingProject.Text = resources.GetString("rbExistingProject.Text");
            this.DefaultButton.Text = resources.GetString("btnOK.Text");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string projectName;
            if (rbNewProject.Checked)
            {
                projectName = txtNewProject.Text;
                // The new project is inserted before ProjectName is set.
                controller.InsertProject(projectName);
            }
            else
                projectName = ((Project)((ImageListItem)lvExistingProjects.SelectedValue).Tag).Name;

            controller.ProjectName = projectName;
            // The result is set to Ok before Close, so the Closing handler lets the dialog close
            // without asking.
            this.DialogResult = DialogResult.Ok;
            this.Close();
        }

        #region IView Members

        public BrameVel.WinFormGui.Forms.IController Controller
        {
            get
            {
                return controller;
            }
            set
            {
                // The value is cast to StartProjectFormController, so any other IController type
                // throws InvalidCastException.
                controller = (StartProjectFormController)value;
            }
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Loaded once and shared by all instances as the icon of every list item.
        /// </summary>
        private static readonly Bitmap bmpDatabase = Bitmap.FromResource("BrameVel.EtoFormGui.Images.16_Database.png");

        /// <summary>
        /// btnOK is created and made DefaultButton before the layout, which places DefaultButton in
        /// a right-aligned row at the bottom. The name box and the list each sit behind a 16-pixel
        /// spacer label, and the list's item expands to fill the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            this.Size = new Size(590, 300);
            this.btnOK = new Button();

            this.DefaultButton = this.btnOK;

            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Padding =CommonUIHelper.DefaultBorderPadding,

                Items =
	            {
                    new StackLayoutItem(new StackLayout {
                        
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        VerticalContentAlignment = VerticalAlignment.Stretch,
                        Spacing = 5,
                        Items = 
                        {  
                            new StackLayoutItem(rbNewProject = new RadioButton { }, false),
                            new StackLayout { 
                                Orientation = Orientation.Horizontal,
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                Items =
                                {
                                    new Label { Width = 16 },
                                    new StackLayoutItem(txtNewProject = new TextBox { }, true)
                                }
                            },
                            new Label { },
                                
                            new StackLayoutItem(rbExistingProject = new RadioButton(), false),
                                
                            new StackLayoutItem(new StackLayout { 
                                Orientation = Orientation.Horizontal,
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                                Items =
                                {
                                    new Label { Width = 16 },
                                    new StackLayoutItem(lvExistingProjects = new ListBox { }, VerticalAlignment.Stretch, true)
                                }
                            }, true)

                        }
                    }, true),
                    new StackLayoutItem(new StackLayout { Padding = new Padding(0, 12, 0, 0), 
                        Items = 
                        {
                           DefaultButton
                        }
                    }, HorizontalAlignment.Right, false),
                }
            };
        }

        #endregion
    }
}
