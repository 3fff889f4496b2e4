/*
 * Pairs a set of global evaluation parameters with the first day it holds from, and converts the
 * pair to and from a dto. The dto constructor always creates a new parameters object. It fills
 * that object from the dto's parameters or, when those are missing, from a default dto.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebModel.EvaluationParameter;

namespace IXSALIA.TMWeb.TMWebEntityModel.EvaluationParameter
{
    /// <summary>
    /// From which day on a set of global evaluation parameters holds. The settings without a first
    /// day are the ones that hold before every dated setting.
    /// </summary>
    [Table("EvaluationParametersSettings")]
    public class GlobalEvaluationParametersSettings
    {
        public GlobalEvaluationParametersSettings()
        {
        }

        public GlobalEvaluationParametersSettings(GlobalEvaluationParametersSettingsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // A null first day stays null and marks the settings that hold before every dated one;
            // the Id is not copied from the dto.
            FirstDayOfValidityPeriod = dto.FirstDayOfValidityPeriod?.DateTime;
            GlobalEvaluationParameters = new GlobalEvaluationParameters(dto.GlobalEvaluationParameters ?? new GlobalEvaluationParametersDto());
        }

        public long Id { get; set; }

        [Index]
        public DateTime? FirstDayOfValidityPeriod { get; set; }

        public long GlobalEvaluationParametersId { get; set; }

        [ForeignKey(nameof(GlobalEvaluationParametersId))]
        public virtual GlobalEvaluationParameters GlobalEvaluationParameters { get; set; }

        public GlobalEvaluationParametersSettingsDto ToDto()
        {
            // If the parameters are not loaded, null is handed to the dto constructor. The first
            // day is converted only when it is present.
            return new GlobalEvaluationParametersSettingsDto(GlobalEvaluationParameters?.ToDto())
            {
                Id = Id,
                FirstDayOfValidityPeriod = FirstDayOfValidityPeriod?.ToItensoDate()
            };
        }
    }
}
