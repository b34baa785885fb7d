/*
 * Connects a credentials panel view to the Moz credentials saved in the app state. On load it
 * fills the access ID and secret key fields from the saved holder, shows the saved validation
 * result, and from then on reports whether the fields differ from what is saved. A validator,
 * built on first use, tests the trimmed field values through the app's proxy and reports back
 * through success and error callbacks; its result-changed event refreshes the account-type text.
 * OnFormLoad must run first: until it sets loaded, IsDirty reports false and UpdateState does
 * nothing.
 */
using System;
using System.Windows.Forms;
using BrameVel.Spider;
using BrameVel.WinFormGui;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.WinFormGui.Persistence;
using BrameVel.WinFormGui.Resources;
using BrameVel.BL.Mozscape;
using System.Net;
using BrameVel.BL;

namespace BrameVel.WinFormGui.Controls
{
    public class MozCredentialsPanelController
    {
        /// <summary>
        /// Every read of field text and every error marker, message box and enable state goes
        /// through this view.
        /// </summary>
        IMozCredentialsPanel view;
        /// <summary>
        /// Refreshed on load and on each edition change; its CanAddMozscapeData flag gates enabling
        /// the panel, dirtiness and saving.
        /// </summary>
        IEditionMediator editionMediator;
        /// <summary>
        /// True from a test click until the success or error callback runs; while true, IsDirty
        /// reports false and UpdateState saves nothing.
        /// </summary>
        bool testingCredentials;
        /// <summary>
        /// Stays false until the end of OnFormLoad, so text put into the fields during load does
        /// not reset the validator or clear errors through the TextChanged handlers.
        /// </summary>
        bool processEvents;
        bool loaded;

        /// <summary>
        /// Only created and accessed through CredentialValidator.
        /// </summary>
        MozCredentialValidator validator;

        /// <summary>
        /// Page opened by BrowseMozscapeAccessPage.
        /// </summary>
        public const string MozscapeAccessPage = "https://moz.com/products/mozscape/access";


        public MozCredentialsPanelController(IMozCredentialsPanel view)
        {
            this.view = view;
        }

        /// <summary>
        /// The null check means the validator is seeded from the saved result (NotValidated when no
        /// holder is saved) and the change event is subscribed only once, however often this is
        /// read.
        /// </summary>
        public MozCredentialValidator CredentialValidator
        {
            get
            {
                if( validator == null )
                {
                    MozCredentialsValidationResult result = GetInitialResult();
                    validator = new MozCredentialValidator(result);
                    validator.ValidationResultChanged += credentialValidator_ValidationResultChanged;
                }

                return validator;
            }
        }

        void credentialValidator_ValidationResultChanged(object sender, EventArgs e)
        {
            PopulateValidationResultText(CredentialValidator.ValidationResult);
        }

        /// <summary>
        /// Maps each known result to its localized text; any other enum value falls back to its
        /// name.
        /// </summary>
        void PopulateValidationResultText(MozCredentialsValidationResult validationResult)
        {
            string s;
            switch (validationResult)
            {
                case MozCredentialsValidationResult.NotValidated:
                    s = Strings.MozscapeOptionsFormNotValidated;
                    break;
                case MozCredentialsValidationResult.Free:
                    s = Strings.MozscapeOptionsFormFree;
                    break;
                case MozCredentialsValidationResult.Paid:
                    s = Strings.MozscapeOptionsFormPaid;
                    break;
                case MozCredentialsValidationResult.Error:
                    s = Strings.MozscapeOptionsFormErrorOnValidation;
                    break;
                case MozCredentialsValidationResult.Invalid:
                    s = Strings.MozscapeOptionsFormInvalidCredentials;
                    break;
                default:
                    s = validationResult.ToString();
                    break;
            }

            view.SetAccountTypeText(s);
        }

        public void BrowseMozscapeAccessPage(IntPtr handle)
        {
            BrowserLauncher.Start(MozscapeAccessPage, handle);
        }
        
        /// <summary>
        /// Re-reads the mediator because the edition may have changed what it allows, then enables
        /// or disables the whole panel to match.
        /// </summary>
        void theApp_EditionChanged(Object sender, System.EventArgs e)
        {
            editionMediator = IocContainer.GetEditionMediator();
            this.view.SetEnabled(editionMediator.CanAddMozscapeData);
        }

        public void OnFormLoad()
        {
            view.SetTxtAccessIdAsActiveControl();

            if (!view.IsDesignMode)
            {
                editionMediator = IocContainer.GetEditionMediator();

                this.view.SetEnabled(editionMediator.CanAddMozscapeData);

                var theApp = TheApp.Instance;
                // Removing before adding keeps one subscription if OnFormLoad runs more than once
                // on this controller, so the handler is not called twice per edition change.
                TheApp.Instance.EditionChanged -= theApp_EditionChanged;
                TheApp.Instance.EditionChanged += theApp_EditionChanged;

                // When the edition does not allow Moz data, the fields stay empty and no result
                // text is shown.
                if ( editionMediator.CanAddMozscapeData )
                {
                    MozCredentialsHolder ch = theApp.AppState.ApiKeys.MozCredentials;
                    if (ch != null)
                    {
                        view.AccessIdText = ch.Credentials.GetAccessID();
                        view.SecretKeyText = ch.Credentials.GetSecretKey();
                    }
                    
                    // Uses the same saved result the validator is seeded with, so the text matches
                    // CredentialValidator.ValidationResult at load.
                    var result = GetInitialResult();

                    PopulateValidationResultText(result);
                }
            }
            processEvents = true;
            loaded = true;
        }

        MozCredentialsValidationResult GetInitialResult()
        {
            MozCredentialsValidationResult result = MozCredentialsValidationResult.NotValidated;

            MozCredentialsHolder ch = TheApp.Instance.AppState.ApiKeys.MozCredentials;
            if (ch != null)
            {
                result = ch.ValidationResult;
            }

            return result;
        }
            
        /// <summary>
        /// Example: saved access ID "abc" and field text " abc " compare equal after trimming, but
        /// a saved result of NotValidated against a validator result of Paid still makes the panel
        /// dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if( !loaded )
                {
                    return false;
                }

                if (editionMediator == null)
                {
                    editionMediator = IocContainer.GetEditionMediator();
                }

                if (!editionMediator.CanAddMozscapeData)
                {
                    return false;
                }

               if (testingCredentials)
                {
                    return false;
                }
                
               MozCredentialsHolder ch = TheApp.Instance.AppState.ApiKeys.MozCredentials;
               String accessId = this.view.AccessIdText.Trim();
               String secretKey = this.view.SecretKeyText.Trim();

               if ( ch == null )
               {
                   return false;
               }

               // Culture-invariant comparison that is case-sensitive, so "ABC" and "abc" count as
               // a change.
               return string.Compare(accessId, ch.Credentials.GetAccessID(), StringComparison.InvariantCulture) != 0 ||
                       string.Compare(secretKey, ch.Credentials.GetSecretKey(), StringComparison.InvariantCulture) != 0 ||
                       CredentialValidator.ValidationResult != ch.ValidationResult;
            }
        }

        /// <summary>
        /// Writes into the holder already in the given state; when that holder is null nothing is
        /// saved, and no new holder is created here.
        /// </summary>
        public void UpdateState(AppState appState)
        {
            if( !loaded )
            {
                return;
            }

            if (editionMediator == null)
            {
                editionMediator = IocContainer.GetEditionMediator();
            }

            if (editionMediator.CanAddMozscapeData && !testingCredentials)
            {
                String accessId = this.view.AccessIdText.Trim();
                String secretKey = this.view.SecretKeyText.Trim();

                MozCredentialsHolder ch = appState.ApiKeys.MozCredentials;
                if (ch != null)
                {
                    ch.Credentials.SetAccessID(accessId);
                    ch.Credentials.SetSecretKey(secretKey);
                    ch.ValidationResult = CredentialValidator.ValidationResult;
                }
            }
        }

        /// <summary>
        /// Builds a new holder that is detached from the app state; its result is the validator's
        /// current one, which AreCredentialsTested relies on.
        /// </summary>
        public MozCredentialsHolder ReadUISettings()
        {
            var accessId = view.AccessIdText.Trim();
            var secretKey = view.SecretKeyText.Trim();

            var ch = new MozCredentialsHolder();

            var mozCredentials = ch.Credentials;
            mozCredentials.SetAccessID(accessId);
            mozCredentials.SetSecretKey(secretKey);
            ch.ValidationResult = CredentialValidator.ValidationResult;
            
            return ch;
        }

        /// <summary>
        /// The access ID is checked first, so when both fields are empty only the access ID gets
        /// the error marker.
        /// </summary>
        public bool AreCredentialFieldsNotEmpty()
        {
            var accessId = this.view.AccessIdText.Trim();
            var secretKey = this.view.SecretKeyText.Trim();

            if (String.IsNullOrEmpty(accessId))
            {
                this.view.SetErrorOnAccessId(Strings.ValidationMessageRequiredField);
                return false;
            }

            if (String.IsNullOrEmpty(secretKey))
            {
                view.SetErrorOnSecretKey(Strings.ValidationMessageRequiredField);
                return false;
            }

            return true;
        }

        public bool AreCredentialsTested()
        {
            var mozCh = ReadUISettings();
            
            // Only Free or Paid count as tested; NotValidated, Error and Invalid put an error on
            // the test button.
            if( mozCh.ValidationResult != MozCredentialsValidationResult.Free && 
                mozCh.ValidationResult != MozCredentialsValidationResult.Paid )
            {
                view.SetErrorOnTestButton(Strings.ValidationMessage_PleaseVerifyCredentials);
                return false;
            }

            return true;
        }
        
        public void BtnTest_Click()
        {
            // Clears earlier error markers before the empty-field check can set new ones.
            view.ClearErrorProvider();

            var accessId = this.view.AccessIdText.Trim();
            var secretKey = this.view.SecretKeyText.Trim();

            if (!AreCredentialFieldsNotEmpty())
            {
                return;
            }

            MozCredentials mozCredentials = new MozCredentials();

            mozCredentials.SetAccessID(accessId);
            mozCredentials.SetSecretKey(secretKey);

            // Set before Execute so IsDirty and UpdateState see a test in progress; both callbacks
            // clear it.
            testingCredentials = true;

            IWebProxy proxy = TheApp.Instance.AppState.ProxySettings.GetProxy();

            CredentialValidator.UseProxy(proxy)
                    .SetCredentials(mozCredentials)
                    .OnSuccess(x => OnSuccess())
                    .OnError(x => OnError(x)).Execute();
            
            // The button stays disabled and the progress bar visible until a callback restores
            // them.
            view.SetTestButtonEnabled(false);
            view.SetTestProgressBarVisibility(true);
        }
        
        void OnSuccess()
        {
            testingCredentials = false;

            // The panel may have been closed while the test ran, so controls are touched only when
            // the view is still alive.
            if( !view.IsDisposed )
            {
                view.SetTestButtonEnabled(true);
                view.SetTestProgressBarVisibility(false);
            }

            var message = Strings.MessageSuccessExclamative;
            view.ShowInfoMessageBox(Strings.MessageTitleInformation, message);
        }

        void OnError(Exception ex)
        {
            string message = GetErrorMessage(ex);

            testingCredentials = false;

            if( !view.IsDisposed )
            {
                view.SetTestButtonEnabled(true);
                view.SetTestProgressBarVisibility(false);

                view.ShowErrorMessageBox(Strings.MessageTitleError, message);
            }
        }

        /// <summary>
        /// A protocol error with HTTP 401 maps to the invalid-credentials text, and each listed
        /// transport status maps to its localized reason. Other protocol errors (for example 403),
        /// unlisted statuses and non-web exceptions fall through to ex.Message.
        /// </summary>
        public static string GetErrorMessage(Exception ex)
        {
            var webEx = ex as WebException;
            if( webEx != null )
            {
                if( webEx.Status == WebExceptionStatus.ProtocolError )
                {
                    var response = webEx.Response as HttpWebResponse;
                    if( response != null )
                    {
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            return Strings.MozscapeOptionsFormInvalidCredentials;
                        }
                    }
                }

                switch (webEx.Status)
                {
                    case WebExceptionStatus.Success:
                        return LocStrings.NonExploredReasonSuccess;
                    case WebExceptionStatus.NameResolutionFailure:
                        return LocStrings.NonExploredReasonNameResolutionFailure;
                    case WebExceptionStatus.ConnectFailure:
                        return LocStrings.NonExploredReasonConnectFailure;
                    case WebExceptionStatus.ReceiveFailure:
                        return LocStrings.NonExploredReasonReceiveFailure;
                    case WebExceptionStatus.SendFailure:
                        return LocStrings.NonExploredReasonSendFailure;
                    case WebExceptionStatus.PipelineFailure:
                        return LocStrings.NonExploredReasonPipelineFailure;
                    case WebExceptionStatus.RequestCanceled:
                        return LocStrings.NonExploredReasonRequestCanceled;
                    case WebExceptionStatus.ConnectionClosed:
                        return LocStrings.NonExploredReasonConnectionClosed;
                    case WebExceptionStatus.TrustFailure:
                        return LocStrings.NonExploredReasonTrustFailure;
                    case WebExceptionStatus.SecureChannelFailure:
                        return LocStrings.NonExploredReasonSecureChannelFailure;
                    case WebExceptionStatus.ServerProtocolViolation:
                        return LocStrings.NonExploredReasonServerProtocolViolation;
                    case WebExceptionStatus.KeepAliveFailure:
                        return LocStrings.NonExploredReasonKeepAliveFailure;
                    case WebExceptionStatus.Pending:
                        return LocStrings.NonExploredReasonPending;
                    case WebExceptionStatus.Timeout:
                        return LocStrings.NonExploredReasonTimeout;
                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        return LocStrings.NonExploredReasonProxyNameResolutionFailure;
                    case WebExceptionStatus.UnknownError:
                        return LocStrings.NonExploredReasonUnknownError;
                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        return LocStrings.NonExploredReasonMessageLengthLimitExceeded;
                    case WebExceptionStatus.CacheEntryNotFound:
                        return LocStrings.NonExploredReasonCacheEntryNotFound;
                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        return LocStrings.NonExploredReasonRequestProhibitedByCachePolicy;
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        return LocStrings.NonExploredReasonRequestProhibitedByProxy;
                }
            }

            return ex.Message;
        }
        
        public void TextboxAccessId_TextChanged()
        {
            if (!processEvents)
            {
                return;
            }

            // Any edit discards the validator's earlier result, so AreCredentialsTested fails
            // until the new values are tested again.
            CredentialValidator.ResetResults();
            this.view.ClearErrorProvider();
        }

        public void TextboxSecretKey_TextChanged()
        {
            if (!processEvents)
            {
                return;
            }

            CredentialValidator.ResetResults();
            this.view.ClearErrorProvider();
        }

        public void BrowseMozMainPage(IntPtr handle)
        {
            BrowserLauncher.Start("https://moz.com/", handle);
        }
    }
}
