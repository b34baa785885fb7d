/*
 * Shows the view state of one page in a tool window: SetContent records the page and marks it
 * stale, and LoadContent fills the view from it, at once if the tool is visible or on a later
 * call. The needsToBeLoaded flag links the two so repeated loads do nothing.
 */
using BrameVel.BL.Filters;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.GuiInterfaces;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.Tools
{
    public class ViewStateWindowController : IController, ICloseController
    {
        private IViewStateWindowView view;
        private PageHolder pageHolder;
        private bool needsToBeLoaded;

        public ViewStateWindowController(IViewStateWindowView view)
        {
            this.view = view;
            view.Controller = this;
        }

        public void SetContent(PageHolder pageHolder)
        {
            // Null both times, or the same Page object, means nothing changed, so the flag and
            // display stay as they are.
            if ((pageHolder == null && this.pageHolder == null) ||
                (pageHolder != null && this.pageHolder != null && pageHolder.Page == this.pageHolder.Page))
            {
                return;
            }

            this.pageHolder = pageHolder;
            needsToBeLoaded = true;

            // A hidden tool defers loading, and the raised flag keeps the content waiting for a
            // later LoadContent call.
            if (view.IsToolVisible())
            {
                LoadContent();
            }
        }

        public void LoadContent()
        {
            if (!needsToBeLoaded)
            {
                return;
            }

            var vs = pageHolder != null ? pageHolder.ViewState : null;

            view.CleanUI();

            if (vs != null && vs.Raw != null)
            {
                view.DisplaySizeBytes(vs.BytesNr);

                var pageStreamSize = pageHolder.Page.Bytes;
                // Share of the page taken by view state, e.g. 2000 of 8000 bytes gives 25.0; a
                // zero-sized page yields 0 rather than dividing by zero.
                double percentage = pageStreamSize == 0 ? 0 : (100.0*vs.BytesNr)/pageStreamSize;

                view.DisplayPagePercentage(percentage);

                // Truncated view state is neither decoded nor parsed into a tree; only a fixed
                // message is shown.
                if (!vs.Truncated)
                {
                    view.DisplayViewStateDecoded(vs.Decoded);

                    var model = view.GetViewStateModel(vs.Raw);
                    var uiViewStateGraph = view.ParseViewStateGraph(model);
                    view.BindModel(uiViewStateGraph);

                    if (view.ErrorMessage(model) != null)
                    {
                        view.DisplayTextValue(view.ErrorMessage(model));
                    }
                }
                else
                {
                    view.DisplayViewStateDecoded(Strings.ViewStateViewerTruncatedContent);
                }
            }

            // Cleared on every path past the early return, including a null holder that only
            // cleans the UI.
            needsToBeLoaded = false;
        }

        public void UpdateTextFieldsAfterSelectionChanged()
        {
            var selectedItem = view.GetSelectedItem();
            if (selectedItem == null)
            {
                view.DisplayTextType(null);
                view.DisplayTextValue(null);
                return;
            }

            view.DisplayTextType(selectedItem);
            view.DisplayTextValue(selectedItem);
        }

        public void CloseForm()
        {
            // The form is closed and disposed only when the Eto flag is set; afterwards View
            // returns null.
            if (!TheApp.Instance.Eto)
            {
                return;
            }

            view.CloseForm();
            view.DisposeForm();
            view = null;
        }

        public void OnFormClosed()
        {
            
        }

        public IView View { get { return view; } }
    }
}
