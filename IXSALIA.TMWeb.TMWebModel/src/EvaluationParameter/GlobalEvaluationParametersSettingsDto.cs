using Itenso.TimePeriod;

// ReSharper disable once CheckNamespace

namespace IXSALIA.TMWeb.TMWebModel.EvaluationParameter
{
    /// <summary>
    /// A wrapper class for <see cref="GlobalEvaluationParametersDto"/>s which provides the date, 
    /// who is associated with the <code>GlobalEvaluationParameters</code> and the primary key (<code>Id</code>) from database.
    /// </summary>
    public class GlobalEvaluationParametersSettingsDto
    {
        /// <summary>
        /// The primary key from database
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Constructor to pass all needed values.
        /// </summary>
        /// <param name="firstDayOfValidityPeriod">
        /// The firstDayOfValidityPeriod which is associated with a GlobalEvaluationParameters.
        /// </param>
        /// <param name="globalEvaluationParameters">
        /// The globalEvaluationParameters which is associated with a date.
        /// </param>
        public GlobalEvaluationParametersSettingsDto(Date firstDayOfValidityPeriod, GlobalEvaluationParametersDto globalEvaluationParameters) : this(globalEvaluationParameters)
        {
            // The chained constructor runs first and sets the start to null. This line then
            // overrides it.
            FirstDayOfValidityPeriod = firstDayOfValidityPeriod;
        }

        /// <summary>
        /// Constructor to pass all needed values.
        /// </summary>
        /// <param name="globalEvaluationParameters">
        /// The globalEvaluationParameters which is associated with a date.
        /// </param>
        public GlobalEvaluationParametersSettingsDto(GlobalEvaluationParametersDto globalEvaluationParameters)
        {
            // Id 0 marks an entry that has not been saved yet.
            Id = 0;
            // A null start day means the parameters apply without a start date. The wrapper treats
            // them as valid from the start of its interval.
            FirstDayOfValidityPeriod = null;
            GlobalEvaluationParameters = globalEvaluationParameters;
        }

        /// <summary>
        /// The first day of validity period of the <code>GlobalEvaluationParameters</code>
        /// </summary>
        public Date? FirstDayOfValidityPeriod { get; set; }

        /// <summary>
        /// The <code>GlobalEvaluationParameters</code>
        /// </summary>
        public GlobalEvaluationParametersDto GlobalEvaluationParameters { get; set; }
    }
}
