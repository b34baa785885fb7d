/*
 * Exception types for the pro-trial request: no subscription received, no network available, and a
 * failure that carries the service's result.
 */
using System;
using BrameVel.WinFormGui.AppServiceReference;

namespace BrameVel.WinFormGui.FrameworkForms
{
    internal class NoSubscriptionReceivedException : Exception
    {
        public NoSubscriptionReceivedException()
        { }
    }

    internal class NoNetworkAvailableException : Exception
    {
        public NoNetworkAvailableException()
        { }
    }

    internal class ProTrialException : Exception
    { 
        /// <summary>
        /// Holds the subscription result given at construction, for whoever catches the exception.
        /// </summary>
        public ProTrialSubscriptionResult Result { get; private set; }

        public ProTrialException(ProTrialSubscriptionResult proTrialSubscriptionResult)
        {
            Result = proTrialSubscriptionResult;
        }
    }
}
