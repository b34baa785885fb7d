using System;
using Eto.Forms;
using Eto.Drawing;
using BrameVel.EtoFormGui.Controls;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.Tools;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;

namespace BrameVel.EtoFormGui.Tools
{
	/// <summary>Class responsible for handling the view
	/// enabling the Search Engine optimizer plugins to preview how it would look on the inspected websites</summary>
	public class SingleSerpPreviewWindow : Panel, ISingleSerpPreviewWindowView, ITabFormRef, ILocalizedTitle
    {
        #region Instance variables

        SerpItemController serpItemController;
        BrameVel.EtoFormGui.Controls.SerpItem serpItem;

        #endregion

        #region Constructor and destructor

        /// <summary>Standard constructor.
        /// Set up language strings in form.</summary>
        public SingleSerpPreviewWindow()
        {
            InitializeComponent();
            // InitializeComponent must run first, because it creates the serpItem this controller
            // is given.
            this.serpItemController = new SerpItemController(this.serpItem);

            this.Instance_LanguageChanged(this, EventArgs.Empty);
        }

        /// <summary>Builds the layout of the view</summary>
        private void InitializeComponent()
        {
            this.Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = 6,
                Spacing = 6,
                Items =
                {
                    new StackLayoutItem(new StackLayout
                    {
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Items =
                        {
                            new StackLayoutItem(serpItem = new BrameVel.EtoFormGui.Controls.SerpItem(), VerticalAlignment.Stretch, true)
                        }
                    }, VerticalAlignment.Stretch, true)
                }
            };
        }

        #endregion

        #region EtoApp events

        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region ISingleSerpPreviewWindowView Members

        /// <summary>Gets title of view / form</summary>
        /// <value>Tab form title</value>
				public string LocalizedTitle 
				{ 
					// The title comes from the resources of the WinFormGui SingleSerpPreviewWindow
					// type under the "$this.Text" key.
					get { return (new System.ComponentModel.ComponentResourceManager(typeof(BrameVel.WinFormGui.Tools.SingleSerpPreviewWindow))).GetString("$this.Text"); }               
				}

        /// <summary>Returns the serp item from the view</summary>
        /// <returns>Serp item returns from the view</returns>
        public BrameVel.WinFormGui.Controls.ISerpItemView GetSerpItemView()
        {
            // The same SerpItem instance held by serpItemController is returned, so both work on
            // one control.
            return this.serpItem;
        }

        #endregion

        #region IView Members

        /// <summary>Closes the form</summary>
        public void OnFormClosed()
        {
            // The controller is told the form closed before it is asked to close the form; a
            // controller must be assigned first.
            this.controller.OnFormClosed();
            controller.CloseForm();
        }

        /// <summary>Method responsible for closing the form of the View implementing ITabFormRef</summary>
        public void CloseForm()
        { }

        /// <summary>Disposes the components of the form.</summary>
        public void DisposeForm()
        {
            // The check means a second call does not dispose the panel again.
            if (!this.IsDisposed) this.Dispose();
        }

        /// <summary>Checks if form is disposed</summary>
        public bool IsFormDisposed { get { return this.IsDisposed; } }

        /// <summary>Checks if some child control on this view is disposed</summary>
        /// <returns></returns>
        public bool IsSomethingDisposed() { return false; }

        /// <summary>Gets or sets the Controller object
        /// responsible for handling the given view</summary>
        /// <value>Controller responsible for handling the SingleSerpPreviewWindow object</value>
				public BrameVel.WinFormGui.Forms.IController Controller
				{
					get { return controller; }
          // The setter casts, so a controller of any other type throws InvalidCastException.
          set { controller = (BrameVel.WinFormGui.Tools.SingleSerpPreviewWindowController)value; }
				}

        #endregion

        #region ITabFormRef Members

        BrameVel.EtoFormGui.Forms.ITabForm tabForm = null;

        /// <summary>
        /// Gets or sets a <see cref="TabForm"/> interface object.
        /// Used to decouple External Gui elements from the GUI's.
        /// </summary>
        /// <value>Interface used to decouple External Gui elements from the GUI's.</value>
        public BrameVel.EtoFormGui.Forms.ITabForm TabForm
        {
            get { return tabForm; }
            set { tabForm = value; }
        }

        SingleSerpPreviewWindowController controller = null;

        #endregion
    }
}
