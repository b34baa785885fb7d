/*
 * Shows how many recent start URLs are kept and collects the ones the user deletes; UpdateState
 * writes the new limit and the trimmed list into the AppState it is given.
 */
using System.Collections.Generic;
using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The start URLs of the latest crawls (AppState.UsedStartUrls): how many are kept, and the
    /// ones the user deletes.
    /// </summary>
    public class RecentUrlsFormController
    {
        private readonly IRecentUrlsFormView view;
        /// <summary>
        /// Deletions are only recorded here; AppState.UsedStartUrls stays as it is until
        /// UpdateState.
        /// </summary>
        private readonly List<string> deletedUrls = new List<string>();
        private bool loaded;

        public RecentUrlsFormController(IRecentUrlsFormView view)
        {
            this.view = view;
        }

        public bool IsDirty
        {
            get { return loaded && (deletedUrls.Count > 0 || (int)view.NudListLengthValue != TheApp.Instance.AppState.MaxRecentUrls); }
        }

        public void OnLoad()
        {
            view.NudListLengthMinimum = 1;
            view.NudListLengthMaximum = 50;
            view.NudListLengthValue = TheApp.Instance.AppState.MaxRecentUrls;
            loaded = true;
        }

        public string[] GetRecentUrls()
        {
            return TheApp.Instance.AppState.UsedStartUrls ?? new string[0];
        }

        public void Add2DeletedUrls(string url)
        {
            deletedUrls.Add(url);
        }

        public void UpdateState(AppState appState)
        {
            appState.MaxRecentUrls = (int)view.NudListLengthValue;
            // Except also drops duplicates and keeps first-seen order; Take then cuts to the new
            // limit, so lowering it from 10 to 3 keeps the first three URLs left.
            appState.UsedStartUrls = (appState.UsedStartUrls ?? new string[0]).Except(deletedUrls).Take(appState.MaxRecentUrls).ToArray();
        }
    }
}
