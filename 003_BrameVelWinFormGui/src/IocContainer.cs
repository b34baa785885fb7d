/*
 * Sets up StructureMap's static ObjectFactory once so the GUI can get project, filter, site and
 * file-name services, plus an edition mediator chosen from the current subscription. Bootstrap
 * registers the mappings, and the Get methods resolve them. Some getters also call Init on the
 * result before returning it. The edition mediator is a singleton chosen by conditional rules that
 * read TheApp's subscription. ResetEditionMediatorSingleton throws it away and registers the rules
 * again.
 */
using log4net;
using StructureMap;
using StructureMap.Graph;
using System;
using BrameVel.WinFormGui.AppServiceReference;
using BrameVel.WinFormGui.EditionMediators;
using BrameVel.WinFormGui.Helpers;
using BrameVel.WinFormGui.ObjectModel;
using BrameVel.EtoFormGui.ObjectModel;

namespace BrameVel.WinFormGui
{
    public static class IocContainer
    {
        /// <summary>
        /// Set only after every registration in Bootstrap has run, so an exception partway through
        /// leaves it false and the next call repeats the registrations.
        /// </summary>
        private static bool initialized = false;
        /// <summary>
        /// Logger named "LicenseLogger", used for subscription status and handed out by
        /// GetRegistrationLogger.
        /// </summary>
        private static ILog registrationLogger = LogManager.GetLogger("LicenseLogger");

        public static void Bootstrap()
        {
            // Registration is done only once, even if this method is called again
            if (initialized)
                return;
            
            // Register ProjectsHandler to be used by ObjectFactory, when 
            // there's a need for IProjectsHandler.
            // Repository of data access objects for project (analysis results)
            ObjectFactory.Configure(x =>
                                    x.For<IProjectsHandler>()
                                        .Use<ProjectsFSHandler>());

            //  Repository of projects (analysis results)
            ObjectFactory.Configure(x =>
                                    x.For<ProjectCollection>()
                                        .Use<ProjectCollection>());

            // Helper for file and folder names
            ObjectFactory.Configure(x =>
                                    x.For<IFSNameHelper>()
                                        .Use<FSNameHelper>());

            // Collection of custom filters
            ObjectFactory.Configure(x =>
                                    x.For<CustomFilterCollection>()
                                        .Use<CustomFilterCollection>());
            
            // Maps the class to itself, resolved by GetAdministeredSiteCollection.
            ObjectFactory.Configure(
                x => x.For<AdministeredSiteCollection>().Use<AdministeredSiteCollection>()
                );

            // Kept in its own Configure call so ResetEditionMediatorSingleton can repeat just this
            // step.
            ObjectFactory.Configure(x => SetEditionMediatorCreationLogic(x));
            initialized = true;
        }

        private static void SetEditionMediatorCreationLogic(ConfigurationExpression x)
        {
            // Singleton scope keeps the first mediator built until ResetEditionMediatorSingleton
            // ejects it.
            x.For<IEditionMediator>().Singleton().ConditionallyUse(
                o =>
                {
                    // proSubscription is captured by the If predicates below, so they test the
                    // subscription object read here.
                    try
                    {
                        ProPaidSubscription proSubscription =
                            ObjectModel.TheApp.Instance.AppState.Subscription;
                        LogStatus(proSubscription);                   // is there a professional edition subscription?

                        // The null check comes first so the && chain stops before calling IsValid
                        // on null. For example, a valid ProTrial subscription fails this test at
                        // the Edition comparison and matches the next one.
                        o.If(c => ((null != proSubscription) && proSubscription.IsValid() && (proSubscription.Edition == Edition.Professional))).
                          ThenIt.Is.Type<ProEditionMediator>();

                        o.If(c => ((null != proSubscription) && proSubscription.IsValid() && (proSubscription.Edition == Edition.ProTrial))).
                            ThenIt.Is.Type<ProTrialEditionMediator>();
                    }
                    finally
                    {
                        // Registered in finally so a default exists even if reading the
                        // subscription throws, though that exception still propagates. A null or
                        // invalid subscription matches neither If and gets the community mediator.
                        o.TheDefault.Is.Type<CommunityEditionMediator>();
                    }
                });
        }

        private static void LogStatus(ProPaidSubscription subscription)
        {
            
            if (null == subscription)
                registrationLogger.Info("User is not subscribed");                
            else
            {
                // Edition is logged only when a subscription exists.
                registrationLogger.InfoFormat("Edition: {0}", subscription.Edition.ToString());         
                // A valid subscription logs "The subscription is  valid" (the empty string leaves
                // a double space), and an invalid one logs "The subscription is not valid".
                registrationLogger.InfoFormat("The subscription is {0} valid", subscription.IsValid() ? "" : "not");
            }
        }

        public static void ResetEditionMediatorSingleton()
        {
            registrationLogger.Info("Edition mediator singleton reset");
            // Ejecting first drops the cached singleton, so the next GetEditionMediator runs the
            // selection again against the current subscription.
            ObjectFactory.EjectAllInstancesOf<IEditionMediator>();
            ObjectFactory.Configure(x => SetEditionMediatorCreationLogic(x));
        }

        public static ProjectCollection GetProjectCollection()
        {
            ProjectCollection projCollection = ObjectFactory.GetInstance<ProjectCollection>();
            // Init's outcome is not checked here, unlike the filter and expression collections.
            projCollection.Init();
            return projCollection;
        }

        public static IProjectsHandler GetProjectsHandler()
        {
            return ObjectFactory.GetInstance<IProjectsHandler>();
        }

        public static IFSNameHelper GetFileSystemNameHelper()
        {
            return ObjectFactory.GetInstance<IFSNameHelper>();
        }

        public static CustomFilterCollection GetCustomFilterCollection()
        {
            CustomFilterCollection filterCollection = ObjectFactory.GetInstance<CustomFilterCollection>();
            // Returns null when Init reports failure, so callers must check for null.
            if (!filterCollection.Init())
                return null;
            return filterCollection;
        }

        public static ExpressionsSetCollection GetExpressionsSetCollection()
        {
            ExpressionsSetCollection exprSetCollection = ObjectFactory.GetInstance<ExpressionsSetCollection>();
            // Same null-on-failed-Init rule as GetCustomFilterCollection.
            if (!exprSetCollection.Init())
                return null;
            return exprSetCollection;
        }

        public static AdministeredSiteCollection GetAdministeredSiteCollection()
        {
            AdministeredSiteCollection adminSiteCollection = ObjectFactory.GetInstance<AdministeredSiteCollection>();
            adminSiteCollection.Init();
            return adminSiteCollection;
        }

        public static BrameVel.Spider.BotIdentifier CreateBotIdentifier()
        {
            // Delegates to the Spider namespace's own container.
            return Spider.IocContainer.CreateBotIdentifier();
        }

        public static IEditionMediator GetEditionMediator()
        {
            // The first call builds the mediator from the conditional rules, and later calls
            // return that same instance.
            return ObjectFactory.GetInstance<IEditionMediator>() ;
        }

        public static log4net.ILog GetRegistrationLogger()
        {
            return registrationLogger;
        }
    }
}
