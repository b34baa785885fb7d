/*
 * Handles the crash-report dialog for one caught exception through IExceptionBoxView. Send
 * validates the optional e-mail address and waits for a network with a retry prompt. It then
 * submits the exception, address and description to the crash server through AppServiceHelper,
 * with the thread cultures temporarily set to en-US. Whether the exception is a recoverable
 * ControlledException decides the message wording and the value passed to SetDialogResult on every
 * exit after validation. The remaining methods react to field validation, the e-mail check box and
 * links in the explanation text.
 */
using System;
using System.Text;
using BrameVel.WinFormGui.Helpers;
using System.Net.Mail;
using BrameVel.WinFormGui.Resources;
using System.Threading;
using System.Globalization;
using System.Net.NetworkInformation;
using BrameVel.Spider.Exceptions;

namespace BrameVel.WinFormGui.FrameworkForms
{
    public class ExceptionBoxController
    {
        private IExceptionBoxView view;
        /// <summary>
        /// Null when the single-argument constructor is used, and passed to the crash server in
        /// that state.
        /// </summary>
        private Exception exceptionCaught = null;

        public ExceptionBoxController(IExceptionBoxView view) : this(view, null)
        { }

        public ExceptionBoxController(IExceptionBoxView view, Exception exception)
        {
            this.view = view;
            exceptionCaught = exception;
        }

        public void Send()
        {
            string eMail = view.EMailText.Trim();
            // An address is required only when the check box is ticked. If it is empty or
            // unparsable, the whole text is selected, an error is shown, and Send stops before any
            // network use.
            if (view.EmailChecked)
            {
                if (String.IsNullOrEmpty(eMail) || !IsValidEmailAddress(eMail))
                {
                    view.EMailSelect(0, view.EMailText.Length);
                    string err = Strings.InvalidEMailAddress;
                    view.EMailSetError(err);
                    return;
                }
            }
            ControlledException cEx = exceptionCaught as ControlledException;
            // True only for a ControlledException whose CanRecover is set. This value becomes the
            // dialog result and suppresses the shut-down notice. The object cast makes the null
            // test a plain reference comparison.
            bool isControlled = ((object)cEx != null && cEx.CanRecover);
            try
            {
                bool networkAvailable = false;
                bool retryCancel = true;
                do
                {
                    networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                    if (!networkAvailable)
                    {
                        retryCancel = view.ShowMessageBoxRetry(Strings.MessageBodyNoNetworkConnectionCrashReport, Strings.MessageTitleNoNetworkConnection);
                    }
                } while (!networkAvailable & retryCancel);

                // The user gave up waiting for a network, so no report is sent. The shut-down line
                // is added only for unrecoverable exceptions.
                if (!retryCancel)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(Strings.ExceptionBoxNoCrashReportSubmitted);
                    if (!isControlled)
                    {
                        sb.AppendLine(Strings.ExceptionBoxProgramWillShutDown);
                    }
                    view.ShowMessageBoxInfo(sb.ToString(), Strings.MessageTitleSorry4TheInconvenience);
                    view.SetDialogResult(isControlled);
                    return;
                }
            }
            catch (Exception exNetwork)
            {
                // A failure while checking the network or showing the prompts is reported, and
                // Send ends with the same dialog result.
                MessageEvenMoreUnexpected(exNetwork);
                view.SetDialogResult(isControlled);
                return;
            }

            bool proceedsCorrectly = true;
            CultureInfo cUiOriginal;
            CultureInfo cFormatOriginal;
            // Saved so the finally block can restore both cultures whatever happens during
            // submission.
            cUiOriginal = Thread.CurrentThread.CurrentUICulture;
            cFormatOriginal = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Culture-sensitive formatting and resource lookups made during submission use
                // en-US instead of the user's settings.
                CultureInfo ci = CultureInfo.GetCultureInfo("en-US");
                Thread.CurrentThread.CurrentUICulture = ci;
                Thread.CurrentThread.CurrentCulture = ci;

                string mail = view.EMailText;
                string description = view.DescriptionText;
                AppServiceHelper helper = new AppServiceHelper();
                helper.SubmitExceptionToCrashServer(exceptionCaught, mail, description);
            }
            catch (System.TimeoutException)
            {
                // A timeout still counts as success, so the user gets the thank-you message.
                proceedsCorrectly = true;
            }
            catch (Exception ex)
            {
                MessageEvenMoreUnexpected(ex);
                // After the error message the thank-you is skipped, but SetDialogResult still runs
                // in the finally block.
                proceedsCorrectly = false;
            }
            finally
            {
                // Cultures are restored before any message box, so the resource texts shown below
                // use the user's own UI culture.
                Thread.CurrentThread.CurrentUICulture = cUiOriginal;
                Thread.CurrentThread.CurrentCulture = cFormatOriginal;
                if (proceedsCorrectly)
                {
                    if (isControlled)
                    {
                        view.ShowMessageBoxInfo(Strings.ExceptionBoxThanks4Helping, Strings.MessageTitleThankYou);
                    }
                    else
                    {
                        view.ShowMessageBoxInfo(
                            Strings.ExceptionBoxThanks4Helping + Environment.NewLine + Environment.NewLine + 
                            Strings.ExceptionBoxProgramWillShutDown, Strings.MessageTitleThankYou);
                    }
                }
                view.SetDialogResult(isControlled);
            }
        }

        private void MessageEvenMoreUnexpected(Exception ex)
        {
            // The shut-down notice is always appended, whether or not the exception was
            // recoverable.
            view.ShowMessageBoxError(Strings.ExceptionBoxEvenMoreEmbarassing + Environment.NewLine + ex.Message + Environment.NewLine + Environment.NewLine + Strings.ExceptionBoxProgramWillShutDown, Strings.MessageTitleOoopsAgain);
        }

        public bool EMail_Validating()
        {
            return false;
        }

        /// <summary>
        /// Relies on the MailAddress constructor throwing for text it cannot parse. Any exception,
        /// including the one for null, yields false.
        /// </summary>
        internal static bool IsValidEmailAddress(string eMail)
        {
            try
            {
                new MailAddress(eMail);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void EMail_Validated()
        {
            view.EMailCancelError();
        }

        public void Description_Validating()
        { }

        public void Description_Validated()
        {
            view.DescriptionCancelError();
        }

        /// <summary>
        /// Unticking clears the address and its error. Send then skips validation because the box
        /// is unchecked.
        /// </summary>
        public void Email_CheckedChanged()
        {
            view.EMailEnabled = view.EmailChecked;
            if (!view.EmailChecked)
            {
                view.EMailText = string.Empty;
                view.EMailCancelError();
            }
        }

        public void TxtExplanation_LinkClicked(string linkText, IntPtr handle)
        {
            BrowserLauncher.Start(linkText, handle);
        }
    }
}
