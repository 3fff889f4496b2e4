/*
 * Converts a CreditedTimeOverviewDto into a serializable credited-time overview for one staff
 * member and its date range. Callers either pass the dto to the constructor or create an empty
 * instance and call ImportDto later. ImportDto copies the scalar totals as they are, turns the
 * premium dictionary into a list of id/total pairs, and wraps each correction item in its own
 * binding model. Properties tagged with ModelMapping are tied to a TableInformationKey. FirstDay,
 * LastDay and the per-item correction lists carry no such key.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels
{
    /// <summary>
    /// Serialized through data contracts, so only properties marked with DataMember appear on the
    /// wire.
    /// </summary>
    [DataContract]
    public class CreditedTimeOverviewForStaffBindingModel
    {
        /// <summary>
        /// Defaults to true, so an instance built with the parameterless constructor reports valid
        /// until ImportDto copies the dto's own flag.
        /// </summary>
        [DataMember(Name = nameof(IsValid))]
        public bool IsValid { get; set; } = true;

        /// <summary>
        /// Leaves every property at its default: IsValid is true, the totals are zero and the lists
        /// are null until ImportDto runs.
        /// </summary>
        public CreditedTimeOverviewForStaffBindingModel()
        {
        }

        /// <summary>
        /// Builds a filled instance in one step; it has the same preconditions as ImportDto.
        /// </summary>
        public CreditedTimeOverviewForStaffBindingModel(CreditedTimeOverviewDto dto)
        {
            ImportDto(dto);
        }

        /// <summary>
        /// Nullable in type, but after ImportDto it always holds a value, because a missing Staff
        /// is mapped to 0.
        /// </summary>
        [ModelMapping(TableInformationKey.CreditedTimeOverviewStaffNumber)]
        [DataMember(Name = nameof(StaffNumber))]
        public long? StaffNumber { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewStaff)]
        [DataMember(Name = nameof(Staff))]
        public MinimumStaffBindingModel Staff { get; set; }

        /// <summary>
        /// Holds the first working day of the evaluated range; like LastDay it has no ModelMapping
        /// key.
        /// </summary>
        [DataMember(Name = nameof(FirstDay))]
        public DateTime FirstDay { get; set; }

        [DataMember(Name = nameof(LastDay))]
        public DateTime LastDay { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalTime)]
        [DataMember(Name = nameof(TotalTime))]
        public TimeSpan TotalTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalTimeOfTimeBookingPairs)]
        [DataMember(Name = nameof(TotalTimeOfTimeBookingPairs))]
        public TimeSpan TotalTimeOfTimeBookingPairs { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalOfficialAbsenceTime)]
        [DataMember(Name = nameof(TotalOfficialAbsenceTime))]
        public TimeSpan TotalOfficialAbsenceTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalBookedBreaksTime)]
        [DataMember(Name = nameof(TotalBookedBreaksTime))]
        public TimeSpan TotalBookedBreaksTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalBreaksTimeCorrection)]
        [DataMember(Name = nameof(TotalBreaksTimeCorrection))]
        public TimeSpan TotalBreaksTimeCorrection { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalBreaksTime)]
        [DataMember(Name = nameof(TotalBreaksTime))]
        public TimeSpan TotalBreaksTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalAllocatedTime)]
        [DataMember(Name = nameof(TotalAllocatedTime))]
        public TimeSpan TotalAllocatedTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalAbsenceTime)]
        [DataMember(Name = nameof(TotalAbsenceTime))]
        public TimeSpan TotalAbsenceTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalTimeWithAbsenceTime)]
        [DataMember(Name = nameof(TotalTimeWithAbsenceTime))]
        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewCarryOverWorkingTime)]
        [DataMember(Name = nameof(CarryOverWorkingTime))]
        public TimeSpan CarryOverWorkingTime { get; set; }

        /// <summary>
        /// These correction properties use DataMember without a Name, so the serializer uses the
        /// member name itself.
        /// </summary>
        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalVariableTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalVariableTimeAccountCorrection { get; set; }

        /// <summary>
        /// Holds the individual variable corrections behind TotalVariableTimeAccountCorrection.
        /// After ImportDto it is never null.
        /// </summary>
        [DataMember]
        public IEnumerable<GetVariableTimeAccountCorrectionBindingModel> VariableTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalFixedTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalFixedTimeAccountCorrection { get; set; }

        [DataMember]
        public IEnumerable<GetFixedTimeAccountCorrectionBindingModel> FixedTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalAutoIncludedOvertimeTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalAutoIncludedOvertimeTimeAccountCorrection { get; set; }

        [DataMember]
        public IEnumerable<GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel> AutoIncludedOvertimeTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalHolidayTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalHolidayTimeAccountCorrection { get; set; }

        [DataMember]
        public IEnumerable<GetHolidayTimeAccountCorrectionBindingModel> HolidayTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalPremiumTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalPremiumTimeAccountCorrection { get; set; }

        [DataMember]
        public IEnumerable<GetPremiumTimeAccountCorrectionBindingModel> PremiumTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalAutoVariableTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalAutoVariableTimeAccountCorrection { get; set; }

        [DataMember]
        public IEnumerable<GetAutoVariableTimeAccountCorrectionBindingModel> AutoVariableTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalAutoFixedTimeAccountCorrection)]
        [DataMember]
        public TimeSpan TotalAutoFixedTimeAccountCorrection { get; set; }

        [DataMember]
        public IEnumerable<GetAutoFixedTimeAccountCorrectionBindingModel> AutoFixedTimeAccountCorrections { get; set; }

        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalPremium)]
        [DataMember(Name = nameof(TotalPremium))]
        public TimeSpan TotalPremium { get; set; }

        /// <summary>
        /// Holds one entry per premium definition, built from the dto's key/value pairs.
        /// </summary>
        [ModelMapping(TableInformationKey.CreditedTimeOverviewTotalPremiumOfPremiumDefinitions)]
        [DataMember(Name = nameof(TotalPremiumOfPremiumDefinitions))]
        public IEnumerable<TotalPremiumOfPremiumDefinitionBindingModel> TotalPremiumOfPremiumDefinitions { get; set; }

        /// <summary>
        /// Overwrites every mapped property from the dto, so calling it again on the same instance
        /// replaces the earlier values rather than merging them.
        /// </summary>
        public void ImportDto(CreditedTimeOverviewDto dto)
        {
            // Checks the dto before any member of it is read.
            CheckUtils.EnsureNotNull(dto);

            // If dto.Staff is null the null-conditional gives null, and the coalesce turns it into
            // 0. For example, a dto without staff yields StaffNumber = 0, not null.
            StaffNumber = dto.Staff?.StaffNumber ?? 0;
            // Passes dto.Staff on as it is, even when null; the handling of that case lies in
            // MinimumStaffBindingModel.
            Staff = new MinimumStaffBindingModel(dto.Staff);
            // Reads through dto.WorkingDays without a null check, so WorkingDays must be set on
            // every dto passed in. Only the DateTime part of each boundary date is kept.
            FirstDay = dto.WorkingDays.FirstDate.DateTime;
            LastDay = dto.WorkingDays.LastDate.DateTime;
            TotalTime = dto.TotalTime;
            TotalTimeOfTimeBookingPairs = dto.TotalTimeOfTimeBookingPairs;
            TotalOfficialAbsenceTime = dto.TotalOfficialAbsenceTime;
            TotalBookedBreaksTime = dto.TotalBookedBreaksTime;
            TotalBreaksTimeCorrection = dto.TotalBreaksTimeCorrection;
            TotalBreaksTime = dto.TotalBreaksTime;
            TotalAllocatedTime = dto.TotalAllocatedTime;
            TotalAbsenceTime = dto.TotalAbsenceTime;

            // The correction totals are copied directly and are not recomputed from the lists
            // assigned below.
            TotalVariableTimeAccountCorrection = dto.TotalVariableTimeAccountCorrection;
            TotalFixedTimeAccountCorrection = dto.TotalFixedTimeAccountCorrection;
            TotalAutoIncludedOvertimeTimeAccountCorrection = dto.TotalAutoIncludedOvertimeTimeAccountCorrection;
            TotalHolidayTimeAccountCorrection = dto.TotalHolidayTimeAccountCorrection;
            TotalPremiumTimeAccountCorrection = dto.TotalPremiumTimeAccountCorrection;
            TotalAutoVariableTimeAccountCorrection = dto.TotalAutoVariableTimeAccountCorrection;
            TotalAutoFixedTimeAccountCorrection = dto.TotalAutoFixedTimeAccountCorrection;

            TotalPremium = dto.TotalPremium;
            // Each dictionary entry becomes one binding model: the key goes to PremiumDefinitionId
            // and the value to TotalPremium. For example, an entry (7, 02:00) becomes {
            // PremiumDefinitionId = 7, TotalPremium = 02:00 }. Unlike the correction lists there
            // is no null fallback here, so the dto's dictionary must be non-null. ToList
            // materializes the projection once, which keeps later reads from re-running the
            // Select.
            TotalPremiumOfPremiumDefinitions = dto.TotalPremiumOfPremiumDefinitions
                .Select(x => new TotalPremiumOfPremiumDefinitionBindingModel()
                {
                    PremiumDefinitionId = x.Key,
                    TotalPremium = x.Value
                })
                .ToList()
                ;

            TotalTimeWithAbsenceTime = dto.TotalTimeWithAbsenceTime;
            CarryOverWorkingTime = dto.CarryOverWorkingTime;

            // Each correction list follows the same pattern: a null source becomes an empty
            // sequence, and otherwise every item is wrapped and materialized. Consumers can
            // therefore enumerate these properties without null checks.
            VariableTimeAccountCorrections = dto.VariableTimeAccountCorrections?.Select(x => new GetVariableTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetVariableTimeAccountCorrectionBindingModel>();
            FixedTimeAccountCorrections = dto.FixedTimeAccountCorrections?.Select(x => new GetFixedTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetFixedTimeAccountCorrectionBindingModel>();
            // The source property here is named IncludedOvertimeTimeAccountCorrections, not
            // AutoIncluded…, while the items are still wrapped as
            // GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel.
            AutoIncludedOvertimeTimeAccountCorrections = dto.IncludedOvertimeTimeAccountCorrections?.Select(x => new GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel>();
            HolidayTimeAccountCorrections = dto.HolidayTimeAccountCorrections?.Select(x => new GetHolidayTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetHolidayTimeAccountCorrectionBindingModel>();
            PremiumTimeAccountCorrections = dto.PremiumTimeAccountCorrections?.Select(x => new GetPremiumTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetPremiumTimeAccountCorrectionBindingModel>();
            AutoVariableTimeAccountCorrections = dto.AutoVariableTimeAccountCorrections?.Select(x => new GetAutoVariableTimeAccountCorrectionBindingModel(x)).ToList()
             ?? Enumerable.Empty<GetAutoVariableTimeAccountCorrectionBindingModel>();
            AutoFixedTimeAccountCorrections = dto.AutoFixedTimeAccountCorrections?.Select(x => new GetAutoFixedTimeAccountCorrectionBindingModel(x)).ToList()
             ?? Enumerable.Empty<GetAutoFixedTimeAccountCorrectionBindingModel>();

            // Replaces the default true with the dto's flag, so an invalid dto produces a model
            // marked invalid even though all its values were copied.
            IsValid = dto.IsValid;
        }
    }

    /// <summary>
    /// Holds one premium definition's id paired with its summed premium time, as produced by
    /// ImportDto.
    /// </summary>
    [DataContract]
    public class TotalPremiumOfPremiumDefinitionBindingModel
    {
        public TotalPremiumOfPremiumDefinitionBindingModel() { }

        [DataMember(Name = nameof(PremiumDefinitionId))]
        public long PremiumDefinitionId { get; set; }

        [DataMember(Name = nameof(TotalPremium))]
        public TimeSpan TotalPremium { get; set; }
    }
}
