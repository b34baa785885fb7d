/*
 * Wraps a view as a tab page: the view becomes the page's only, stretched content, and its
 * ITabFormRef.TabForm is pointed at this page. The tab title is the "$this.Text" string from the
 * given resource type, read when the page is built and again on every TabTitle get. Without a
 * resource type the page's plain Text is used.
 */
using System;
using System.Resources;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.WinFormGui.Forms;
using EtoImage = Eto.Drawing.Image;


namespace BrameVel.EtoFormGui.Forms
{
    public class SimpleTabForm : TabPage, ITabForm
    {
        private Type resourcesView;

        /// <summary>
        /// The view must be both an ITabFormRef and a Container; otherwise the as-cast yields null
        /// or the cast to Container throws.
        /// </summary>
        public SimpleTabForm(IView view, Type resourcesView, EtoImage image)
        {
            this.resourcesView = resourcesView;
            Image = image;

            (view as ITabFormRef).TabForm = this;

            Content = new StackLayout
            {
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Stretch,
                Items =
                {
                    new StackLayoutItem
                    {
                        Control = (Container)view,
                        Expand = true
                    }
                }
            };

            // Called directly once, so the title is loaded from resources at construction.
            Instance_LanguageChanged(this, System.EventArgs.Empty);
        }


        private void Instance_LanguageChanged(object sender, EventArgs e)
        {
            if (resourcesView == null)
                return;

            ResourceManager resources = new ResourceManager(resourcesView);
            TabTitle = resources.GetString("$this.Text");

        }

        public void CloseForm()
        {
        }

        public void SetStartingData(object data)
        {
        }


        public string TabTitle
        {
            get
            {
                if (resourcesView == null)
                    return Text;
                ResourceManager resources = new ResourceManager(resourcesView);
                return resources.GetString("$this.Text");
            }


            set
            {
                Text = value;
            }
        }

        public EtoImage TabImage
        {
            get { return Image; }
        }

        public void OnTabLoad()
        {
        }

        public WinFormGui.Forms.IView GetView()
        {
            return null;
        }
    }
}
