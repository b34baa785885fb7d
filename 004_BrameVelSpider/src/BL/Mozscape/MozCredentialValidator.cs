/*
 * Configure the checker with the fluent setters before calling Execute, because the worker thread
 * reads those fields when it runs. The call's answer is thrown away: only whether it succeeded
 * matters. ValidationResult changes only through SetResult, which raises ValidationResultChanged
 * just on a real change. Because of that, a repeated test with the same outcome notifies no one,
 * while OnSuccess or OnError still runs every time.
 */
using System;
using System.Net;
using System.Threading;

namespace BrameVel.BL.Mozscape
{
    /// <summary>
    /// Tests a Moz access ID and secret key with one URL-metrics call on a worker thread: a 401
    /// makes the result Invalid, another failure Error, an answer Free. The result and the
    /// OnSuccess or OnError call come on the caller's synchronization context.
    /// </summary>
    public class MozCredentialValidator
    {
        private MozCredentials credentials;
        private IWebProxy proxy;
        private Action<MozCredentialsValidationResult> onSuccess;
        private Action<Exception> onError;

        public MozCredentialValidator(MozCredentialsValidationResult result)
        {
            ValidationResult = result;
        }

        public event EventHandler ValidationResultChanged;

        public MozCredentialsValidationResult ValidationResult { get; private set; }

        public void ResetResults()
        {
            SetResult(MozCredentialsValidationResult.NotValidated);
        }

        public MozCredentialValidator UseProxy(IWebProxy proxy)
        {
            this.proxy = proxy;
            return this;
        }

        public MozCredentialValidator SetCredentials(MozCredentials credentials)
        {
            this.credentials = credentials;
            return this;
        }

        public MozCredentialValidator OnSuccess(Action<MozCredentialsValidationResult> action)
        {
            onSuccess = action;
            return this;
        }

        public MozCredentialValidator OnError(Action<Exception> action)
        {
            onError = action;
            return this;
        }

        public void Execute()
        {
            // Without a UI context, the default context's Post runs the callback on a thread-pool
            // thread instead.
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            new Thread(() =>
            {
                Exception error = null;
                try
                {
                    // This asks for a single column of one URL, the smallest call that proves the
                    // ID and key are accepted.
                    UrlMetricsRequest.Fetch(credentials, proxy, UrlMetrics.UmrpPageAuthority.Flag, new[] { "moz.com" });
                }
                catch (Exception exc)
                {
                    error = exc;
                }
                // Post queues the work without waiting, so Execute and the worker thread both
                // return before the result is set.
                context.Post(_ =>
                {
                    if (error == null)
                    {
                        SetResult(MozCredentialsValidationResult.Free);
                        onSuccess?.Invoke(ValidationResult);
                        return;
                    }
                    // Only a WebException that carries an HTTP response can count as Invalid; a
                    // failure with no response, such as a timeout, becomes Error.
                    var response = (error as WebException)?.Response as HttpWebResponse;
                    bool refused = response != null && response.StatusCode == HttpStatusCode.Unauthorized;
                    SetResult(refused ? MozCredentialsValidationResult.Invalid : MozCredentialsValidationResult.Error);
                    onError?.Invoke(error);
                }, null);
            }) { IsBackground = true }.Start();
        }

        private void SetResult(MozCredentialsValidationResult result)
        {
            // The comparison keeps the event from firing when, say, ResetResults runs while the
            // result is already NotValidated.
            if (result != ValidationResult)
            {
                ValidationResult = result;
                ValidationResultChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
