/*
 * Runs one system diagnosis at a time and publishes its result. InitiateSystemDiagnosis records
 * the running settings under a lock, which throws when another diagnosis is already recorded, then
 * starts the work through DefaultTaskScheduler: the diagnosis is performed, replaced by an
 * internal-error result if it throws, logged as JSON, stored and passed to subscribed observers. A
 * finally block clears the running settings however the work ends, which lets the next diagnosis
 * start. The running settings live in a static property, so the one-at-a-time rule spans all
 * instances, while each instance has its own observer list.
 */
namespace IXSALIA.TMWeb.TMWebCore.SystemDiagnosis
{
    using IXSALIA.Library.Utils.Common;
    using IXSALIA.Library.Utils.Logging;
    using IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis;
    using IXSALIA.TMWeb.TMWebDependencyResolving;
    using IXSALIA.TMWeb.TMWebException.SystemDiagnosis;
    using IXSALIA.TMWeb.TMWebModel;
    using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
    using IXSALIA.TMWeb.TMWebUtils;
    using IXSALIA.TMWeb.TMWebUtils.Concurrency;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// handles the system diagnosis
    /// -> this core is a singleton, because scheduled task and API access the core
    /// </summary>
    public class SystemDiagnosisCore : ISystemDiagnosisCore
    {
        /// <summary>
        /// needed to avoid out of synch currently executed system diagnosis
        /// </summary>
        private static readonly object currentSystemDiagnosisLocker = new object();

        private static readonly ILogger logger = LoggingFactory.CreateLogger<SystemDiagnosisCore>();

        /// <summary>
        /// observers for the pattern
        /// </summary>
        private readonly IList<IObserver<IEnumerable<SystemDiagnosisChangedEvent>>> observers = new List<IObserver<IEnumerable<SystemDiagnosisChangedEvent>>>();

        /// <summary>
        /// gets the settings of the currently running system diagnosis
        /// </summary>
        public static RunningSystemDiagnosisSettingsDto RunningSystemDiagnosisSettings
        {
            get;
            set;
        }

        /// <summary>
        /// gets whether a system diagnosis is currently running
        /// </summary>
        public bool IsSystemDiagnosisCurrentlyRunning()
        {
            // A non-null settings value is the only marker of a running diagnosis; it is set and
            // cleared by the two private methods below.
            return RunningSystemDiagnosisSettings != null;
        }

        /// <summary>
        /// initiate generation of current system diagnosis of TimeTours software
        /// </summary>
        /// <param name="userId"></param>
        public void InitiateSystemDiagnosis(long userId)
        {
            logger.Info("started system diagnosis");

            // The creation time is taken here, before the work starts, and is carried into the
            // stored result even when the fallback result is built.
            var runningSystemDiagnosisSettings = new RunningSystemDiagnosisSettingsDto
                                                     {
                                                         Creation = DateTime.Now,
                                                         UserId = userId
                                                     };

            // Must come before the work is started: when a diagnosis is already running, the
            // exception leaves this method before anything is scheduled and the current settings
            // stay as they are.
            this.SetCurrentlyRunningSystemDiagnosis(runningSystemDiagnosisSettings);

            // The task returned by StartNewAsync is discarded, so this method does not await the
            // diagnosis.
            DefaultTaskScheduler.StartNewAsync(
                async () =>
                    {
                        // The execution and persistence cores come from a resolver created for
                        // this run and disposed when it ends.
                        using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
                        {
                            var systemDiagnosisExecutionCore = dependencyResolver.Resolve<ISystemDiagnosisExecutionCore>();
                            var systemDiagnosisCore = dependencyResolver.Resolve<ISystemDiagnosisPersistanceCore>();

                            try
                            {
                                SystemDiagnosisDto generatedSystemDiagnosis;

                                // A failed execution does not end the run: it is logged and
                                // replaced with an InternalError result without categories,
                                // keeping the creation time and initiating user, so storing and
                                // notifying still happen.
                                try
                                {
                                    generatedSystemDiagnosis = await systemDiagnosisExecutionCore.Perform(runningSystemDiagnosisSettings);
                                }
                                catch (Exception ex)
                                {
                                    logger.Error(
                                        "could not execute system diagnosis",
                                        ex);

                                    generatedSystemDiagnosis = new SystemDiagnosisDto
                                                      {
                                                          Categories = Enumerable.Empty<CategoryResultsDto>(),
                                                          Completion = DateTime.Now,
                                                          Creation = runningSystemDiagnosisSettings.Creation,
                                                          Result = SystemDiagnosisResultType.InternalError,
                                                          UserId = userId
                                                      };
                                }

                                // Logged before storing, so the result appears in the log even if
                                // storing fails.
                                logGeneratedSystemDiagnosis(generatedSystemDiagnosis);

                                await systemDiagnosisCore.StoreLatestSystemDiagnosisAsync(generatedSystemDiagnosis);
                                // Observers are informed only after storing completes; if storing
                                // throws, none is informed, but the settings are still cleared.
                                informSubscribersAboutUpdatedSystemDiagnosis(generatedSystemDiagnosis);
                            }
                            finally
                            {
                                // Without this, the settings would stay set after any failure and
                                // every later initiation would throw.
                                this.UnsetCurrentlyRunningSystemDiagnosis();
                            }
                        }
                    }, 
                "execute system diagnosis");
        }

        /// <summary>
        /// sets the currently running system diagnosis
        /// </summary>
        /// <param name="runningSystemDiagnosisSettings"></param>
        private void SetCurrentlyRunningSystemDiagnosis(RunningSystemDiagnosisSettingsDto runningSystemDiagnosisSettings)
        {
            // Check and set run under one lock, so two concurrent initiations cannot both see no
            // running diagnosis.
            lock (currentSystemDiagnosisLocker)
            {
                if (this.IsSystemDiagnosisCurrentlyRunning())
                {
                    throw new SystemDiagnosisIsAlreadyRunningException();
                }

                RunningSystemDiagnosisSettings = runningSystemDiagnosisSettings;
            }
        }

        /// <summary>
        /// unsets the currently running system diagnosis
        /// </summary>
        private void UnsetCurrentlyRunningSystemDiagnosis()
        {
            lock (currentSystemDiagnosisLocker)
            {
                RunningSystemDiagnosisSettings = null;
            }
        }

        /// <summary>
        /// logs the overview of the system diagnosis
        /// </summary>
        /// <param name="generatedSystemDiagnosis"></param>
        private void logGeneratedSystemDiagnosis(SystemDiagnosisDto generatedSystemDiagnosis)
        {
            if (generatedSystemDiagnosis == null)
            {
                return;
            }

            // The whole result is serialized, with enum values written as their names through
            // StringEnumConverter.
            logger.Info(
                "store generated system diagnosis: " + JsonConvert.SerializeObject(generatedSystemDiagnosis, new StringEnumConverter()));
        }

        /// <summary>
        /// subscribes many observers
        /// </summary>
        /// <param name="observers"></param>
        public void SubscribeMany(params IObserver<IEnumerable<SystemDiagnosisChangedEvent>>[] observers)
        {
            foreach (var observer in observers)
            {
                this.Subscribe(observer);
            }
        }

        /// <summary>
        /// subscribes to the system diagnosis changed event
        /// </summary>
        /// <param name="observer"></param>
        public IDisposable Subscribe(IObserver<IEnumerable<SystemDiagnosisChangedEvent>> observer)
        {
            // An observer already in the list is not added twice, but an unsubscriber is still
            // returned for it.
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }

            return new Unsubscriber<IEnumerable<SystemDiagnosisChangedEvent>>(this.observers, observer);
        }

        /// <summary>
        /// this method informs observers about the updated system diagnosis
        /// </summary>
        /// <param name="systemDiagnosis"></param>
        private void informSubscribersAboutUpdatedSystemDiagnosis(SystemDiagnosisDto systemDiagnosis)
        {
            // One Edited event is shared by all observers; UserId.Value needs a user id, which
            // both result paths copy from the initiating user.
            IEnumerable<SystemDiagnosisChangedEvent> changedEvents = new SystemDiagnosisChangedEvent(ChangedEventType.Edited, systemDiagnosis, systemDiagnosis.UserId.Value).ToEnumerable();
            foreach (IObserver<IEnumerable<SystemDiagnosisChangedEvent>> observer in this.observers)
            {
                // Each observer's OnNext is handed to DefaultTaskScheduler.StartNew on its own,
                // and this method does not wait for any of them.
                DefaultTaskScheduler.StartNew(
                    () => observer.OnNext(changedEvents), 
                    "observer pattern for system diagnosis result");
            }
        }
    }
}
