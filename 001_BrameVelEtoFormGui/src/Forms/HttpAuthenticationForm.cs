using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.Spider;
using BrameVel.WinFormGui.Controls;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.EtoFormGui.Forms
{
    /// <summary>
    /// Asks for the HTTP authentication a crawl uses. Callers read HttpAuthParams when DialogResult
    /// is Ok; closing otherwise leaves Cancel.
    /// </summary>
    public class HttpAuthenticationForm : Dialog
    {
        private readonly HttpAuthPanelView pnlHttpAuth = new HttpAuthPanelView();

        public HttpAuthenticationForm()
        {
            Title = Strings.HttpAuthentication;
            DefaultButton = new Button { Text = "OK" };
            AbortButton = new Button { Text = "Cancel" };
            DefaultButton.Click += (sender, e) =>
            {
                // The dialog stays open while the panel reports a missing user name or scheme.
                if (!pnlHttpAuth.ValidateHttpAuthUI())
                    return;
                DialogResult = DialogResult.Ok;
                Close();
            };
            AbortButton.Click += (sender, e) => Close();
            Content = new StackLayout
            {
                Padding = new Padding(12),
                Spacing = 12,
                Items =
                {
                    pnlHttpAuth,
                    new StackLayoutItem(new StackLayout { Orientation = Orientation.Horizontal, Spacing = 12, Items = { DefaultButton, AbortButton } }, HorizontalAlignment.Right)
                }
            };
        }

        public DialogResult DialogResult { get; set; } = DialogResult.Cancel;

        public HttpAuthParams HttpAuthParams
        {
            get { return ((IHttpAuthPanelView)pnlHttpAuth).GetAuthParams(); }
            set { ((IHttpAuthPanelView)pnlHttpAuth).SetCrawlParametersInUI(value); }
        }
    }
}
