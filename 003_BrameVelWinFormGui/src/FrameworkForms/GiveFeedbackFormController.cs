/*
 * Sends user feedback from the give-feedback form through IGiveFeedbackFormView. Send checks the
 * optional e-mail address and requires a non-empty message. It then waits for a network with a
 * retry prompt and passes the trimmed message and address to AppServiceHelper.SendMessage. The
 * thank-you is shown and the form closed only when that call returns. HTTP errors, timeouts and
 * other web failures each get their own message, and the form stays open so the user can try
 * again.
 */
using System;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.Resources;
using System.Net.NetworkInformation;
using System.Net;
using System.Globalization;

namespace BrameVel.WinFormGui.FrameworkForms
{
    public class GiveFeedbackFormController
    {
        private IGiveFeedbackFormView view;
        public GiveFeedbackFormController(IGiveFeedbackFormView view)
        {
            this.view = view;
        }

        public void Send()
        {
            // The trimmed address is sent even when the check box is unticked, in which case it is
            // not validated.
            string eMail = view.EMailText.Trim();
            if (view.EmailChecked)
            {
                if (String.IsNullOrEmpty(eMail) || !ExceptionBox.IsValidEmailAddress(eMail))
                {
                    view.EMailSelect(0, view.EMailText.Length);
                    string err = Strings.InvalidEMailAddress;
                    view.EMailError(err);
                    return;
                }
            }

            // Text that is only whitespace counts as empty, and the trimmed text is what gets
            // sent.
            string message = view.DescriptionText.Trim();
            if (String.IsNullOrEmpty(message))
            {
                view.EMailSelect(0, view.DescriptionText.Length);
                string err = Strings.EmptyFeedbackMessage;
                view.DescriptionError(err);
                return;
            }

            try
            {
                bool networkAvailable = false;
                bool retryCancel = true;
                do
                {
                    networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                    if (!networkAvailable)
                    {
                        retryCancel = view.ShowMessageBoxTryCancel(Strings.GiveFeedbackCannotSendNotInternet, Strings.MessageTitleNoNetworkConnection);
                    }
                } while (!networkAvailable & retryCancel);

                // Cancel ends Send silently with the form still open.
                if (!retryCancel)
                {
                    return;
                }
            }
            catch(System.TimeoutException)
            {
                view.ShowMessageBoxError(Strings.GiveFeedbackTimeoutNotDelivered, Strings.MessageTitleOpsss);
                return;
            }

            try
            {
                AppServiceHelper helper = new AppServiceHelper();
                helper.SendMessage(message, eMail);

                view.ShowMessageBoxInfo(Strings.GiveFeedbackThankYou, Strings.MessageTitleThankYou);
                view.CloseForm();
            }
            catch (WebException webEx)
            {
                // ProtocolError with a response means the server answered with an HTTP error
                // status. Its numeric code and description go into the message.
                if (webEx.Status == WebExceptionStatus.ProtocolError && webEx.Response != null)
                {
                    HttpWebResponse cdResp = (HttpWebResponse)webEx.Response;
                    string err = String.Format(CultureInfo.CurrentCulture, Strings.GiveFeedbackErrorWebHttp, cdResp.StatusCode, cdResp.StatusDescription);
                    view.ShowMessageBoxError(err, Strings.MessageTitleOpsss);
                }
                else if (webEx.Status == WebExceptionStatus.Timeout)
                {
                    // After a timeout the message may still have been delivered, so a warning
                    // rather than an error is shown.
                    view.ShowMessageBoxWarning(Strings.GiveFeedbackTimeoutNotDeliveredMayBe, Strings.MessageTitleOpsss);
                }
                else
                {
                    string err = String.Format(CultureInfo.CurrentCulture, Strings.GiveFeedbackErrorWeb, webEx.Message);
                    view.ShowMessageBoxError(err, Strings.MessageTitleOpsss);
                }
            }
            catch (System.TimeoutException)
            {
                view.ShowMessageBoxWarning(Strings.GiveFeedbackTimeoutNotDeliveredMayBe, Strings.MessageTitleOpsss);
            }
        }
    }
}
