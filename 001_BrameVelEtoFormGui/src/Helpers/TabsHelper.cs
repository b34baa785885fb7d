using System.Threading.Tasks;
using BrameVel.BL.Sites;
using Eto.Drawing;
using Eto.Forms;
using BrameVel.EtoFormGui.Controls;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.EtoFormGui.Helpers
{
    public static class TabsHelper
    {
        /// <summary>
        /// Once the tab has loaded, runs the given action on the UI thread if the tab has no view yet
        /// </summary>
        public static void FillTab(CustomTabPage tab, Image image, System.Action action)
        {
            // The handler is added on every call, so calling this twice on the same tab runs the
            // action twice per load.
            tab.LoadComplete += (sender, e) =>
            {
                if (tab.GetView() == null)
                {
                    // The short delay and AsyncInvoke queue the action on the UI thread after the
                    // load event has finished, instead of running it inside the handler.
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(50);
                        Eto.Forms.Application.Instance.AsyncInvoke(action);
                    });
                }
            };
        }
    }
}
