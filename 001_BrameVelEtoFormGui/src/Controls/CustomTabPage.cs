/*
 * Wraps a view in a tab page and links the two both ways: the page keeps the view and registers
 * itself as the view's TabForm. Title and image changes are stored here and passed on to the
 * owning CustomTabControl once TabControl is set. Closing runs the close and dispose hooks of the
 * dependent views first, then those of the page's own view, and then removes the view from the
 * application's session data pool.
 */
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Forms;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using System;
using System.Collections.Generic;

namespace BrameVel.EtoFormGui.Controls
{
    public class CustomTabPage : StackLayout, ITabForm
    {
        private IView view;
        /// <summary>
        /// Pages whose views are closed together with this one, before its own view; null means
        /// there are none.
        /// </summary>
        private List<CustomTabPage> dependencies = null;
        private CustomTabControl tabControl;
        private Image image;

        private string text;
        /// <summary>
        /// Stays false until construction ends, so Instance_LanguageChanged does nothing while the
        /// page is being built.
        /// </summary>
        private bool created = false;

        public Image ImageClosureActive { get; set; }
        public Image ImageClosurePassive { get; set; }
        public Image ImageMaximizeActive { get; set; }
        public Image ImageMaximizePassive { get; set; }
        public string Name { get; set; }

        public CustomTabPage() { }

        /// <summary>
        /// The view itself is used as the content, so it must also be a Control.
        /// </summary>
        public CustomTabPage(IView view, Image image = null, Image imageClosureActive = null, Image imageClosurePassive = null, Image imageMaximizeActive = null, Image imageMaximizePassive = null) : this(view, (Control)view, image, imageClosureActive, imageClosurePassive, imageMaximizeActive, imageMaximizePassive) { }

        public CustomTabPage(IView view, Control content, Image image, Image imageClosureActive = null, Image imageClosurePassive = null, Image imageMaximizeActive = null, Image imageMaximizePassive = null, List<CustomTabPage> dependencies = null)
        {
            // Name is the text after the last '.' of view.ToString(). For "A.B.MyView" that gives
            // "MyView"; with no dot, LastIndexOf returns -1, so the whole string is kept.
            this.Name = String.Format("{0}", view.ToString().Substring(view.ToString().LastIndexOf('.') + 1));

            this.view = view;          
            this.dependencies = dependencies;
            this.Image = image;
            this.ImageClosureActive = imageClosureActive;
            this.ImageClosurePassive = imageClosurePassive;
            this.ImageMaximizeActive = imageMaximizeActive;
            this.ImageMaximizePassive = imageMaximizePassive;

            ((ITabFormRef)view).TabForm = this;

            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            this.VerticalContentAlignment = VerticalAlignment.Stretch;
            this.Items.Add(new StackLayoutItem(content, true));

            // Runs while created is still false, so the title is not set here.
            Instance_LanguageChanged(this, EventArgs.Empty);

            created = true;
        }

        

        /// <summary>
        /// Fills a page made with the parameterless constructor. Unlike the constructors, it sets
        /// Content and leaves the images untouched.
        /// </summary>
        public void FillCustomTabPage(IView view, Control content, List<CustomTabPage> dependencies = null)
        {
            this.Name = String.Format("{0}", view.ToString().Substring(view.ToString().LastIndexOf('.') + 1));

            this.view = view;
            this.dependencies = dependencies;

            ((ITabFormRef)view).TabForm = this;

            this.Content = new StackLayout { HorizontalContentAlignment = HorizontalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, Items = { new StackLayoutItem(content, true) } };

            Instance_LanguageChanged(this, EventArgs.Empty);

            created = true;
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                // Until a tab control is attached, the image is only stored.
                if (tabControl != null)
                    tabControl.UpdateTabImage(this, value);
            }
        }

        public CommandType PadCommand { get; set; }

        public void Instance_LanguageChanged(object sender, EventArgs e)
        {
            var titledView = view as ILocalizedTitle;

            if (titledView != null && created)
                this.TabTitle = titledView.LocalizedTitle;
        }

        public CustomTabControl TabControl
        {
            get { return tabControl; }
            set { tabControl = value; }
        }

        public void Select()
        {
            if (tabControl != null)
                tabControl.SelectedPage = this;
        }

        /// <summary>
        /// Both this and IsVisible need TabControl to be set before use.
        /// </summary>
        public bool IsSelected
        {
            get { return tabControl.SelectedPage == this; }
        }

        public bool IsVisible
        {
            get { return tabControl.IsPageVisible(this); }
        }

        /// <summary>
        /// Dependent views are closed before this page's own view, and the view must be an
        /// ITabFormView for the pool-removal cast.
        /// </summary>
        public void CloseForm()
        {
            if (dependencies != null)
                foreach (var item in dependencies)
                {
                    IView view1 = item.GetView();
                    DoClose(view1);
                }

            DoClose(view);
            TheApp.Instance.SessionDataPool.RemoveClient((ITabFormView)view);
        }

        private void DoClose(IView view)
        {
            if (view == null)
                return;

            // Controller is read before OnFormClosed runs and is disposed after it.
            IController controller = view.Controller;

            if (view is IClosableForm)
                ((IClosableForm)view).OnFormClosed();
            if (controller is IDisposableForm)
                ((IDisposableForm)controller).Dispose(true);
        }

        public void SetStartingData(object data)
        {
        }

        public string TabTitle
        {
            get { return text; }
            // Like Image, the title reaches the tab control only once one is attached.
            set { text = value; if (tabControl != null) tabControl.UpdateTabTitle(this, value); }
        }

        public Image TabImage
        {
            get { return Image; }
        }

        public Image TabImageClosureActive
        {
            get { return ImageClosureActive; }
        }

        public Image TabImageClosurePassive
        {
            get { return ImageClosurePassive; }
        }

        public Image TabImageMaximizeActive
        {
            get { return ImageMaximizeActive; }
        }

        public Image TabImageMaximizePassive
        {
            get { return ImageMaximizePassive; }
        }

        /// <summary>
        /// Forwards the tab load to the view, which must be an ITabFormView.
        /// </summary>
        public void OnTabLoad()
        {
            ((ITabFormView)view).OnTabFormLoad();
        }

        public IView GetView()
        {
            return view;
        }
    }
}
