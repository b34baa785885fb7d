/*
 * Mirrors AppState.ProxySettings into the page's radio buttons and text boxes on the first load,
 * tracks edits, checks the proxy address when it is validated, and writes a new ProxySettings
 * object back on UpdateState. The loaded flag gates both the one-time fill and the dirty flag, so
 * change events that fire while OnLoad fills the view do not count as edits. UpdateState replaces
 * the saved ProxySettings object as a whole rather than editing it.
 */
using System;
using BrameVel.Spider.Exceptions;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;

namespace BrameVel.WinFormGui.FrameworkForms.Options
{
    /// <summary>
    /// How the program reaches the web (AppState.ProxySettings): directly, through the system's
    /// proxy, or through the proxy given here.
    /// </summary>
    public class ProxySettingsOptionsFormController
    {
        private readonly IProxySettingsOptionsFormView view;
        /// <summary>
        /// Set at the end of the first OnLoad; until then change events leave IsDirty false, and
        /// after it a later OnLoad returns at once.
        /// </summary>
        private bool loaded;

        public ProxySettingsOptionsFormController(IProxySettingsOptionsFormView view)
        {
            this.view = view;
        }

        public bool IsDirty { get; private set; }

        /// <summary>
        /// Shows the saved settings the first time the page loads; later loads keep the edits.
        /// </summary>
        public void OnLoad()
        {
            if (loaded)
            {
                return;
            }
            ProxySettings proxy = TheApp.Instance.AppState.ProxySettings;
            view.RadioUseSystemProxyChecked = proxy.ProxyUsage == ProxySettings.EnumProxyUsage.IESettings;
            view.RadioUseNoProxyChecked = proxy.ProxyUsage == ProxySettings.EnumProxyUsage.NoProxy;
            view.RadioUseCustomProxyChecked = proxy.ProxyUsage == ProxySettings.EnumProxyUsage.Manual;
            // The custom proxy fields are editable only while the manual radio is checked;
            // RadioCheckedChanged keeps this in step afterwards.
            view.PanelCustomProxyEnabled = view.RadioUseCustomProxyChecked;
            view.TextBoxProxyAddressText = proxy.ProxyAddress;
            view.TextBoxUserNameText = proxy.UserName;
            view.TextBoxDomainNameText = proxy.DomainName;
            view.TextBoxPasswordText = proxy.Password;
            loaded = true;
            IsDirty = false;
        }

        public void RadioCheckedChanged()
        {
            view.PanelCustomProxyEnabled = view.RadioUseCustomProxyChecked;
            IsDirty = loaded;
        }

        public void ProxyParamTextChanged()
        {
            IsDirty = loaded;
        }

        /// <summary>
        /// An address is a URL or a host with an optional port; none at all is no error.
        /// </summary>
        public void ProxyAddressValidating()
        {
            string address = view.TextBoxProxyAddressText;
            Uri uri;
            bool valid = string.IsNullOrEmpty(address)
                || Uri.TryCreate(address.Contains("://") ? address : "http://" + address, UriKind.Absolute, out uri);
            // A valid or empty address sends null, so no message is set.
            view.SetErrorOnProxyAddress(valid ? null : Strings.ValidationMessageInvalidUrl);
        }

        public void UpdateState(AppState appState)
        {
            // Manual wins if several radios read checked, then the system proxy; with none checked
            // the usage is NoProxy. The address and credentials are kept even when manual mode is
            // off.
            appState.ProxySettings = new ProxySettings
            {
                ProxyUsage = view.RadioUseCustomProxyChecked ? ProxySettings.EnumProxyUsage.Manual
                    : view.RadioUseSystemProxyChecked ? ProxySettings.EnumProxyUsage.IESettings : ProxySettings.EnumProxyUsage.NoProxy,
                ProxyAddress = view.TextBoxProxyAddressText,
                UserName = view.TextBoxUserNameText,
                DomainName = view.TextBoxDomainNameText,
                Password = view.TextBoxPasswordText
            };
        }
    }
}
