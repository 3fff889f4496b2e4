/*
 * At startup, asks the license cache whether the premium distribution module is activated. If it
 * is, the module is recorded as activated, its Unity configuration is loaded and the regulation
 * core is wired to its change observers. If it is not, the code only logs and registers nothing.
 * The steps run in a fixed order, so the module's container mappings exist before the observer
 * registration is added to the same default container.
 */
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebPremium.Extension.Core;
using IXSALIA.TMWeb.TMWebCoreInterfaces.License;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel.License;
using IXSALIA.TMWeb.TMWebModel.Premium.Regulation;
using IXSALIA.TMWeb.TMWebUnityConfig;
using IXSALIA.TMWeb.TMWebUtils;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Unity;
using Unity.Injection;

namespace IXSALIA.TMWeb.TMWebPremium.Extension
{
    public static class StartupExtension
    {
        /// <summary>
        /// Public, so the same license type drives both the activation check and the log messages.
        /// </summary>
        public static readonly DistributionModuleLicenseType DistributionModuleLicenseType = DistributionModuleLicenseType.TMWebPremium;

        private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(StartupExtension));

        public static async Task ConfigureAsync(CancellationToken cancellationToken = default)
        {
            using (IDependencyResolver resolver = DependencyResolving.GetResolver())
            {
                resolver.Resolve<TMWebEntities>();

                // Everything below depends on this check, so without a valid license none of the
                // module's registrations are made.
                if (await resolver.Resolve<ILoadedDistributionModuleLicenseCache>().IsActivatedAsync(DistributionModuleLicenseType, cancellationToken))
                {
                    Activation.AddActivatedDistributionModule(DistributionModuleLicenseType);

                    UpdateUsableEntities();
                    AddUnityRegistrations();
                    AddDatabaseConfiguration();

                    logger.Info($"license for {DistributionModuleLicenseType} distribution module is valid and loaded");
                }
                else
                {
                    logger.Info($"license for {DistributionModuleLicenseType} is missing or invalid");
                }
            }
        }

        private static void UpdateUsableEntities()
        {
        }

        private static void AddUnityRegistrations()
        {
            // Loaded before SubscribeObservers so that the observer registration is added to
            // DefaultContainer after the module's own mappings.
            UnityConfig.LoadDistributionModuleUnityConfig(DistributionModuleLicenseType);
            SubscribeObservers(UnityConfig.DefaultContainer);
        }

        /// <summary>
        /// The premium regulation core built by the container gets the observers of its changes through SubscribeMany
        /// (Unity's method injection), as the program does for the cores of the base program at its start. The module's
        /// container maps the observer type to the program's recalculation observer.
        /// </summary>
        private static void SubscribeObservers(IUnityContainer container)
        {
            // The single observer type listed becomes a one-element array that the container
            // resolves each time it builds a PremiumRegulationCore.
            container.RegisterType<PremiumRegulationCore>(SubscribeMany<PremiumRegulationCore>(nameof(PremiumRegulationCore.SubscribeMany), typeof(IObserver<IEnumerable<PremiumRegulationChangedEvent>>)));
        }

        private static InjectionMethod SubscribeMany<TSource>(string methodName, params Type[] observerTypes)
        {
            // Reads the array type of the named method's only parameter; Single throws if the
            // method has no parameters or several. For an
            // IObserver<IEnumerable<PremiumRegulationChangedEvent>>[] parameter, GetElementType
            // gives IObserver<IEnumerable<PremiumRegulationChangedEvent>>.
            Type observerArrayType = typeof(TSource).GetMethod(methodName).GetParameters().Single().ParameterType;
            // Each observer type becomes a ResolvedParameter, so the injected array has one entry
            // per type, in the order the types were given.
            return new InjectionMethod(methodName, new ResolvedArrayParameter(observerArrayType.GetElementType(), observerTypes.Select(observerType => (object)new ResolvedParameter(observerType)).ToArray()));
        }

        private static void AddDatabaseConfiguration()
        {
        }
    }
}
