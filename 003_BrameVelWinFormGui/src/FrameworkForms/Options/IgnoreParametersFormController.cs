/*
 * Shows three lists of ignored URL parameters. The fixed session IDs and URL tags from AppState
 * are loaded as non-user entries, and AppState.UserParameters is loaded as user entries.
 * UpdateState gathers all three lists from the view and keeps only names flagged as user
 * parameters. So a name the user adds to the session-ID or URL-tag list is stored with the user
 * parameters, while the fixed entries loaded here are not written back.
 */
using System;
using System.Linq;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The URL parameters the crawler removes: the usual session IDs and URL tags (fixed) and the
    /// ones the user adds on any of the three lists (AppState.UserParameters).
    /// </summary>
    public class IgnoreParametersFormController
    {
        /// <summary>
        /// A parameter name; two are the same whatever their case, as the crawler compares them.
        /// </summary>
        public class UrlParameterDescriptor
        {
            public UrlParameterDescriptor(string name, bool isUserParameter)
            {
                Name = name;
                IsUserParameter = isUserParameter;
            }

            public string Name { get; private set; }

            public bool IsUserParameter { get; private set; }

            /// <summary>
            /// Equality is ordinal and case-insensitive, with a matching GetHashCode, so "SID" and
            /// "sid" count as one parameter.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as UrlParameterDescriptor;
                return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
            }
        }

        private readonly IIgnoreParametersFormView view;

        public IgnoreParametersFormController(IIgnoreParametersFormView view)
        {
            this.view = view;
        }

        public bool IsDirty { get; set; }

        public void OnLoad()
        {
            AppState appState = TheApp.Instance.AppState;
            foreach (string sessionID in appState.SessionIDs)
            {
                view.AddSessionID(new UrlParameterDescriptor(sessionID, false));
            }
            foreach (string urlTag in appState.UrlTags)
            {
                view.AddUrlTag(new UrlParameterDescriptor(urlTag, false));
            }
            foreach (string parameter in appState.UserParameters)
            {
                view.AddUserParameter(new UrlParameterDescriptor(parameter, true));
            }
            view.BindData();
        }

        public void UpdateState(AppState appState)
        {
            // The result keeps the lists' order: session IDs, then URL tags, then the user list.
            // For example, a user-added "ref" on the URL-tag list and "utm_x" on the user list
            // give ["ref", "utm_x"]. Duplicates across lists are not removed here.
            appState.UserParameters = Enumerable.Range(0, view.CountSessionIDs()).Select(view.GetSessionID)
                .Concat(Enumerable.Range(0, view.CountUrlTags()).Select(view.GetUrlTag))
                .Concat(Enumerable.Range(0, view.CountUserParameters()).Select(view.GetUserParameter))
                .Where(p => p.IsUserParameter).Select(p => p.Name).ToArray();
        }
    }
}
