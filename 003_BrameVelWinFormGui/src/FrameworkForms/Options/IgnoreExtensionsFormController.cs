/*
 * Edits the user's list of skipped extensions. OnLoad copies AppState.UserExtensions into the view
 * as descriptors marked as user entries. UpdateState replaces that list with every descriptor the
 * view holds, in the view's order. Because ExtensionDescriptor compares without regard to case,
 * ".PDF" and ".pdf" match as one item in the view's list.
 */
using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// The extensions the user chose to skip (AppState.UserExtensions): the crawler fetches no URL
    /// whose path ends with one of them.
    /// </summary>
    public class IgnoreExtensionsFormController
    {
        /// <summary>
        /// An extension of the list, e.g. ".pdf"; two are the same whatever their case.
        /// </summary>
        public class ExtensionDescriptor
        {
            public ExtensionDescriptor(string extension, bool isUserExtension)
            {
                Extension = extension;
                IsUserExtension = isUserExtension;
            }

            public string Extension { get; private set; }

            public bool IsUserExtension { get; private set; }

            /// <summary>
            /// Equality uses ordinal case-insensitive comparison, and GetHashCode uses the same
            /// comparer, so equal descriptors also hash alike in sets and dictionaries.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as ExtensionDescriptor;
                return other != null && string.Equals(Extension, other.Extension, StringComparison.OrdinalIgnoreCase);
            }

            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Extension);
            }
        }

        private readonly IIgnoreExtensionsFormView view;

        public IgnoreExtensionsFormController(IIgnoreExtensionsFormView view)
        {
            this.view = view;
        }

        /// <summary>
        /// Settable from outside; nothing in this controller marks it.
        /// </summary>
        public bool IsDirty { get; set; }

        public void OnLoad()
        {
            foreach (string extension in TheApp.Instance.AppState.UserExtensions)
            {
                view.AddExtensionDescriptor(new ExtensionDescriptor(extension, true));
            }
            view.BindData();
        }

        public void UpdateState(AppState appState)
        {
            appState.UserExtensions = new List<string>();
            // A new list is built rather than the old one cleared, and entries are read back by
            // index. An empty view gives an empty list, not null.
            for (int i = 0; i < view.CountExtensionDescriptors(); i++)
            {
                appState.UserExtensions.Add(view.GetExtensionDescriptor(i).Extension);
            }
        }
    }
}
