/*
 * Holds a work contract and maps it to and from ContractDto. The dto constructor first runs the
 * parameterless one, so both complex settings objects exist and IsRelevantForExport is true, then
 * ImportDto overwrites the dto-backed values. ImportDto never sets Id, IsRelevantForExport, the
 * export definitions or the assignments. ToDto nests the ToDto results of the related settings
 * through null-conditional calls, so a part that is absent comes back as null;
 * ToMinimumContractDto returns only id, name, number and description.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.AutoBookingCorrection;
using IXSALIA.TMWeb.TMWebEntityModel.Contract.EvaluationMonth;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Week;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Contract;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract
{
    /// <summary>
    /// A work contract staff are assigned to: which schedule applies, how holidays count and the
    /// settings the evaluation takes from it.
    /// </summary>
    public class Contract
    {
        /// <summary>
        /// The complex-type settings are created here because Entity Framework does not accept a
        /// null complex type when the contract is saved.
        /// </summary>
        public Contract()
        {
            AutoTimeAccountCorrectionSettings = new AutoTimeAccountCorrectionSettings();
            IncludedOvertimeSettings = new IncludedOvertimeSettings();
            // New contracts count for export by default; ImportDto does not change this flag.
            IsRelevantForExport = true;
        }

        public Contract(ContractDto dto)
            : this()
        {
            ImportDto(dto);
        }

        public long Id { get; set; }

        /// <summary>
        /// Two contracts with the same number violate this unique index when saved.
        /// </summary>
        [Index(IsUnique = true)]
        public long Number { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public long? WeeklyWorkScheduleId { get; set; }

        public virtual WeeklyWorkSchedule WeeklyWorkSchedule { get; set; }

        public long? ShiftScheduleId { get; set; }

        public virtual ShiftScheduleEntity ShiftSchedule { get; set; }

        public bool IsHolidaySeenAsWorkingDay { get; set; }

        public CalculationBehaviourOnHolidayAsNonWorkingDayType CalculationBehaviourOnHolidayAsNonWorkingDay { get; set; }

        public AutoTimeAccountCorrectionSettings AutoTimeAccountCorrectionSettings { get; set; }

        public IncludedOvertimeSettings IncludedOvertimeSettings { get; set; }

        public bool IsRelevantForExport { get; set; }

        public long? ContractExportDefinitionsId { get; set; }

        public virtual ContractExportDefinitionsEntity ContractExportDefinitions { get; set; }

        public virtual ContractEvaluationMonthTimeRangeDefinition EvaluationMonthTimeRangeDefinition { get; set; }

        public virtual AutoBookingCorrectionSettingsOfContractEntity AutoBookingCorrectionSettings { get; set; }

        public virtual PremiumRegulationSettingsOfContractEntity PremiumRegulationSettings { get; set; }

        public virtual IList<ContractAssignment> ContractAssignments { get; set; }

        /// <summary>
        /// The time range definition and the auto booking correction and premium regulation
        /// settings are given when they are loaded or can be loaded.
        /// </summary>
        public ContractDto ToDto()
        {
            return new ContractDto
            {
                ContractId = Id,
                Name = Name,
                Number = Number,
                Description = Description,
                WeeklyWorkScheduleId = WeeklyWorkScheduleId,
                ShiftScheduleId = ShiftScheduleId,
                IsHolidaySeenAsWorkingDay = IsHolidaySeenAsWorkingDay,
                CalculationBehaviourOnHolidayAsNonWorkingDay = CalculationBehaviourOnHolidayAsNonWorkingDay,
                EvaluationMonthTimeRangeDefinition = EvaluationMonthTimeRangeDefinition?.ToDto(),
                TimeAccountSettings = new TimeAccountSettingsOfContractDto
                {
                    AutoTimeAccountCorrectionSettings = AutoTimeAccountCorrectionSettings?.ToDto()
                },
                IncludedOvertimeSettings = IncludedOvertimeSettings?.ToDto(),
                AutoBookingCorrectionSettings = AutoBookingCorrectionSettings?.ToDto(),
                PremiumRegulationSettings = PremiumRegulationSettings?.ToDto()
            };
        }

        public MinimumContractDto ToMinimumContractDto()
        {
            return new MinimumContractDto
            {
                Id = Id,
                Name = Name,
                Number = Number,
                Description = Description
            };
        }

        /// <summary>
        /// Takes every value but the Id. Parts the dto leaves empty are removed from the contract.
        /// </summary>
        public void ImportDto(ContractDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
            Number = dto.Number;
            Description = dto.Description;
            WeeklyWorkScheduleId = dto.WeeklyWorkScheduleId;
            ShiftScheduleId = dto.ShiftScheduleId;
            IsHolidaySeenAsWorkingDay = dto.IsHolidaySeenAsWorkingDay;
            CalculationBehaviourOnHolidayAsNonWorkingDay = dto.CalculationBehaviourOnHolidayAsNonWorkingDay;
            // Both settings constructors turn a null dto into the empty state, so these properties
            // always get a fresh, non-null object.
            AutoTimeAccountCorrectionSettings = new AutoTimeAccountCorrectionSettings(dto.TimeAccountSettings?.AutoTimeAccountCorrectionSettings);
            IncludedOvertimeSettings = new IncludedOvertimeSettings(dto.IncludedOvertimeSettings);

            if (dto.EvaluationMonthTimeRangeDefinition == null)
            {
                EvaluationMonthTimeRangeDefinition = null;
            }
            else
            {
                // An existing definition is updated in place rather than replaced, so the loaded
                // object keyed by this contract is reused.
                if (EvaluationMonthTimeRangeDefinition == null)
                {
                    EvaluationMonthTimeRangeDefinition = new ContractEvaluationMonthTimeRangeDefinition();
                }

                EvaluationMonthTimeRangeDefinition.ImportDto(dto.EvaluationMonthTimeRangeDefinition);
            }

            // Unlike the time range definition, these settings are always replaced by a new entity
            // built from the dto, or removed when the dto has none.
            AutoBookingCorrectionSettings = dto.AutoBookingCorrectionSettings == null ? null : new AutoBookingCorrectionSettingsOfContractEntity(dto.AutoBookingCorrectionSettings);

            if (dto.PremiumRegulationSettings != null)
            {
                // The settings row is created only when missing; otherwise the loaded object is
                // updated in place.
                if (PremiumRegulationSettings == null)
                {
                    PremiumRegulationSettings = new PremiumRegulationSettingsOfContractEntity();
                }

                PremiumRegulationSettings.ImportDto(dto.PremiumRegulationSettings);
            }
        }
    }
}
