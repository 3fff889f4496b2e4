/*
 * Builds a GlobalEvaluationParametersWrapper by pairing the settings fetched from the
 * administration core with a date frame. The three overloads differ only in that frame: one spans
 * every representable date, one uses the caller's frame, and one covers a single day. The
 * single-day overload also unwraps the parameters for that date. Each call fetches the settings
 * again, because this class keeps no state beyond the injected administration core.
 */
namespace IXSALIA.TMWeb.TMWebCore
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.TMWeb.TMWebCoreInterfaces;
    using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;

    using Itenso.TimePeriod;

    public class GlobalEvaluationParameterCore : IGlobalEvaluationParameterCore
    {
        /// <summary>
        /// Source of the settings; it is the only dependency and is never replaced after
        /// construction.
        /// </summary>
        private readonly IGlobalEvaluationParameterAdministrationCore administrationCore;

        public GlobalEvaluationParameterCore(IGlobalEvaluationParameterAdministrationCore administrationCore)
        {
            this.administrationCore = administrationCore;
        }

        /// <summary>
        /// Gets all global evaluation parameters settings. <br />
        /// No user context is required (equal for all users).
        /// </summary>
        public async Task<GlobalEvaluationParametersWrapper> GetGlobalEvaluationParametersAsync(CancellationToken cancellationToken = default)
        {
            // No user context is required.
            var workingDays = new DateFrame(new Date(DateTime.MinValue.Date), new Date(DateTime.MaxValue.Date));

            var globalEvaluationParametersSettings =
                await this.administrationCore
                    .GetGlobalEvaluationParametersSettingsAsync(cancellationToken);

            // The frame built above runs from DateTime.MinValue.Date to DateTime.MaxValue.Date, so
            // it is not limited to any real range of working days.
            return new GlobalEvaluationParametersWrapper(
                workingDays,
                globalEvaluationParametersSettings);
        }

        /// <inheritdoc />
        public async Task<GlobalEvaluationParametersWrapper> GetGlobalEvaluationParametersAsync(IDateFrame workingDays, CancellationToken cancellationToken = default)
        {
            // Only the settings are fetched here, and the caller's frame is passed through
            // unchanged.
            var globalEvaluationParametersSettings =
                    await this.administrationCore
                        .GetGlobalEvaluationParametersSettingsAsync(cancellationToken);

            return new GlobalEvaluationParametersWrapper(
                workingDays,
                globalEvaluationParametersSettings);
        }

        /// <summary>
        /// Answers for a single date by building a one-day wrapper and reading that date back out
        /// of it.
        /// </summary>
        public async Task<GlobalEvaluationParametersDto> GetGlobalEvaluationParametersAsync(Date date, CancellationToken cancellationToken = default)
        {
            // The frame runs from the given date D to D plus one day, which is just enough for the
            // wrapper to resolve parameters for D.
            var workingDays = new DateFrame(date, ItensoDateUtils.AddDays(date, 1));

            var globalEvaluationParametersSettings =
                await this.administrationCore
                    .GetGlobalEvaluationParametersSettingsAsync(cancellationToken);

            var globalEvaluationParametersWrapper = new GlobalEvaluationParametersWrapper(
                workingDays,
                globalEvaluationParametersSettings);

            // The date passed here is the same start date that the frame was built from, so the
            // lookup falls inside the frame.
            var globalEvaluationParameters =
                globalEvaluationParametersWrapper.GetGlobalEvaluationParameters(date);

            return globalEvaluationParameters;
        }
    }
}
