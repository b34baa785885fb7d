using System;
using System.Reflection;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Forms;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using Helpers = BrameVel.WinFormGui.Helpers;
using System.Threading;
using BrameVel.WinFormGui.AppServiceReference;
using System.Text;
using System.IO;
using BrameVel.WinFormGui.Properties;
using System.Globalization;

namespace BrameVel.WinFormGui.FrameworkForms
{
    /// <summary>
    /// Controller for the about form
    /// </summary>
    public class AboutBoxController : IController
    {
        private IAboutBoxView view;

        public AboutBoxController( IAboutBoxView view )
        {
            this.view = view;
            view.Controller = this;

            TheApp.Instance.EditionChanged += Instance_EditionChanged;

            // A null event argument makes the handler fall back to
            // IocContainer.GetEditionMediator(), so the current edition is shown before any change
            // event.
            Instance_EditionChanged( this, null );

            Version version = AssemblyVersion;

            // setting labels
            string titleFormat = view.FormTitle;
            // The design-time title is used as a format string only when it contains a {0}
            // placeholder. For example, "About {0}" becomes "About " followed by AssemblyTitle. A
            // title without the placeholder is left unchanged.
            if ( titleFormat.IndexOf( "{0}", StringComparison.OrdinalIgnoreCase ) != -1 )
            {
                view.FormTitle = string.Format( titleFormat, AssemblyTitle );
            }
            view.VersionText = version.ToString();
            view.HwSignatureText = HWHelper.GetHWSignature();
            view.CopyrightText = AssemblyCopyright;
            view.WebSiteText = SiteURL.GetPageUrl( SiteURL.SitePage.HomePage );

            view.TbEulaRtf = Properties.Resources.license;
            view.TbCreditsRtf = Properties.Resources.credits;
        }

        public void DisposeForm()
        {
            // Removes the handler added in the constructor; without this the app-wide event holds
            // a reference to this controller and keeps updating its view.
            TheApp.Instance.EditionChanged -= Instance_EditionChanged;
        }

        private void Instance_EditionChanged( object sender, Spider.ItemEventArgs<IEditionMediator> e )
        {
            // Prefers the mediator carried by the event. When the event or its item is null, as in
            // the constructor's call, it asks the container for the current one.
            var editionMediator = ( e != null && e.Item != null ) ? e.Item : IocContainer.GetEditionMediator();
            // showing edition title/name
            view.EditionText = editionMediator.Edition;
            view.ProductNameText = editionMediator.ProductName;

            // One chained assignment shows or hides all six licence fields together: visible for
            // any non-Community edition and hidden for Community.
            view.SerialNumberLabelVisible = view.SerialNumberTextVisible = view.ValidUntilLabelVisible = view.ValidUntilTextVisible = view.LicenseeLabelVisible = view.LicenseeTextVisible = editionMediator.EditionEnum != Edition.Community;

            // The purchase button follows the opposite rule to the licence fields, so exactly one
            // of the two groups is visible.
            view.GetProfessionalEditionButtonVisible = editionMediator.EditionEnum == Edition.Community;

            if ( editionMediator.EditionEnum == Edition.Community )
            {
                view.SetCommunityLogo();
            }
            else
            {
                view.SetProfessionalLogo();
            }

            if ( editionMediator.EditionEnum != Edition.Community )
            {
                // The subscription comes from shared app state. When it is null, the expiry,
                // licensee and serial texts keep whatever the view held before, including values
                // from an earlier edition.
                ProPaidSubscription proPaidSubscription = TheApp.Instance.AppState.Subscription;
                ProPaidLicensee proLicensee = null;
                if ( proPaidSubscription != null )
                {
                    // The "D" long date pattern of the UI culture formats the expiry date, so its
                    // layout follows the user's language settings.
                    view.ValidUntilText = proPaidSubscription.Expire.ToString( "D", CultureInfo.CurrentUICulture );
                    proLicensee = proPaidSubscription.Licensee;
                    if ( proLicensee != null )
                    {
                        // Builds the licensee line by priority. First comes the company name, with
                        // " - " and the VAT number appended when present. Otherwise, only when
                        // both name and surname are non-blank, it uses "Name Surname", with " - "
                        // and the fiscal code appended when present. Failing both, it uses the
                        // e-mail alone. Example: a blank company, a set name and surname, and a
                        // blank fiscal code give just "Name Surname".
                        var sb = new StringBuilder();
                        if ( !string.IsNullOrWhiteSpace( proLicensee.CompanyName ) )
                        {
                            sb.Append( proLicensee.CompanyName );
                            if ( !string.IsNullOrWhiteSpace( proLicensee.VATNumber ) )
                            {
                                sb.Append( " - " );
                                sb.Append( proLicensee.VATNumber );
                            }
                        }
                        else if ( !string.IsNullOrWhiteSpace( proLicensee.Name ) && !string.IsNullOrWhiteSpace( proLicensee.Surname ) )
                        {
                            sb.Append( proLicensee.Name ).Append( " " ).Append( proLicensee.Surname );
                            if ( !string.IsNullOrWhiteSpace( proLicensee.FiscalCode ) )
                            {
                                sb.Append( " - " );
                                sb.Append( proLicensee.FiscalCode );
                            }
                        }
                        else
                        {
                            sb.Append( proLicensee.EMail );
                        }
                        view.LicenseeText = sb.ToString();
                        // The serial number is set only when a licensee exists. A subscription
                        // without one updates the expiry date but leaves the serial text
                        // unchanged.
                        view.SerialNumberText = proPaidSubscription.LicenseSerialNumber;
                    }
                }
            }
        }

        public static string GetProcessBitness()
        {
            // Maps HWHelper.Is64BitProcess() to "x64" when true and "x86" otherwise.
            if ( !HWHelper.Is64BitProcess() )
                return "x86";
            else
                return "x64";
        }

        public static string AssemblyTitle
        {
            get
            {
                // When the title attribute is missing or its title is empty, falls back to the
                // assembly file name without its extension.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyTitleAttribute ), false );
                if ( attributes.Length > 0 )
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[ 0 ];
                    if ( titleAttribute.Title != "" )
                    {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension( Assembly.GetExecutingAssembly().CodeBase );
            }
        }

        public static Version AssemblyVersion { get { return Assembly.GetExecutingAssembly().GetName().Version; } }

        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyDescriptionAttribute ), false );
                if ( attributes.Length == 0 )
                {
                    return "";
                }
                return ( (AssemblyDescriptionAttribute)attributes[ 0 ] ).Description;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyCopyrightAttribute ), false );
                if ( attributes.Length == 0 )
                {
                    return "";
                }
                return ( (AssemblyCopyrightAttribute)attributes[ 0 ] ).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyCompanyAttribute ), false );
                if ( attributes.Length == 0 )
                {
                    return "";
                }
                return ( (AssemblyCompanyAttribute)attributes[ 0 ] ).Company;
            }
        }

        public void BrowseWebSite( IntPtr handle )
        {
            // Opens the home page with the about-box campaign tag, passing the caller's window
            // handle through.
            BrowserLauncher.LaunchTaggedUrl( Helpers.SiteURL.GetPageUrl( Helpers.SiteURL.SitePage.HomePage ), CampaignTag.AboutBox, handle );
        }

        /// <summary>
        /// Create a separate thread and check if the BrameVel new version is available
        /// </summary>
        public void CheckForUpdates()
        {
            // Queues the work so the click handler returns at once. After a 25 ms pause, the
            // command is invoked directly when TheApp.Instance.Eto is set. Otherwise it is posted
            // with BeginInvoke to the main form's thread.
            ThreadPool.QueueUserWorkItem( state =>
            {
                Thread.Sleep( 25 );
                if ( TheApp.Instance.Eto )
                    TheApp.Instance.Commands.Invoke( ObjectModel.CommandType.CheckForUpdate );
                else
                    TheApp.Instance.MainForm.BeginInvoke( new Action( () => TheApp.Instance.Commands.Invoke( ObjectModel.CommandType.CheckForUpdate ) ) );
            } );
        }

        public void GetProfessionalEdition()
        {
            // Same dispatch as CheckForUpdates but without the pause.
            ThreadPool.QueueUserWorkItem( state =>
            {
                if ( TheApp.Instance.Eto )
                    TheApp.Instance.Commands.Invoke( ObjectModel.CommandType.PurchaseOnFennodexCom );
                else
                    TheApp.Instance.MainForm.BeginInvoke( new Action( () => TheApp.Instance.Commands.Invoke( ObjectModel.CommandType.PurchaseOnFennodexCom ) ) );
            } );
        }

        public IView View { get { return view; } }
    }
}
