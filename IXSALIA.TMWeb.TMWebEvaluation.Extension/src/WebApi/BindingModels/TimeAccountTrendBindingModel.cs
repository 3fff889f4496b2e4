/*
 * Carries the time account trend of one staff member to the web client. The root model holds a row
 * per month and a sum over the range; both reuse TimeAccountTrendDataBindingModel, and the month
 * row adds its month definition and the balances before and after the month. Each model is built
 * once from its dto, base constructor first. Nested lists are materialized with ToList, a missing
 * list becomes empty, and a missing sum or month definition stays null. [DataMember] fixes the
 * serialized names and [ModelMapping] ties each figure to the key of its table column.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels
{
    /// <summary>
    /// The time account trend of one staff member: one row per month and the sum over the whole range.
    /// </summary>
    [DataContract]
    public class TimeAccountTrendBindingModel
    {
        /// <summary>
        /// Leaves every list and the sum null; only the dto constructor fills them.
        /// </summary>
        public TimeAccountTrendBindingModel()
        {
        }

        public TimeAccountTrendBindingModel(TimeAccountTrendDto dto)
        {
            // Checked before any member of the dto is read.
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            // A null month list gives an empty sequence, so clients can iterate it without a null
            // check.
            Months = dto.Months?.Select(x => new TimeAccountTrendForMonthBindingModel(x)).ToList()
                ?? Enumerable.Empty<TimeAccountTrendForMonthBindingModel>();
            // A missing sum stays null rather than becoming an empty data row.
            Sum = dto.Sum == null ? null : new TimeAccountTrendDataBindingModel(dto.Sum);
        }

        /// <summary>
        /// Identifies the staff member the trend belongs to; it is not a table column.
        /// </summary>
        [DataMember(Name = nameof(StaffId))]
        public long StaffId { get; set; }

        [DataMember(Name = nameof(Months))]
        public IEnumerable<TimeAccountTrendForMonthBindingModel> Months { get; set; }

        /// <summary>
        /// The same data type as a month row, without month and balances, so it shares the table
        /// columns of the totals.
        /// </summary>
        [DataMember(Name = nameof(Sum))]
        public TimeAccountTrendDataBindingModel Sum { get; set; }
    }

    /// <summary>
    /// The time account trend of one month (a row of the time account trend table).
    /// </summary>
    [DataContract]
    public class TimeAccountTrendForMonthBindingModel : TimeAccountTrendDataBindingModel
    {
        public TimeAccountTrendForMonthBindingModel()
        {
        }

        /// <summary>
        /// The base constructor checks the dto and copies all totals and correction lists before
        /// the month fields are set.
        /// </summary>
        public TimeAccountTrendForMonthBindingModel(TimeAccountTrendForMonthDto dto) : base(dto)
        {
            MonthDefinition = dto.MonthDefinition == null ? null : new MonthDefinitionBindingModel(dto.MonthDefinition);
            // Both balances are copied as given; nothing here checks that the balance after equals
            // the balance before plus the month's figures.
            BalanceBeforeMonth = dto.BalanceBeforeMonth;
            BalanceAfterMonth = dto.BalanceAfterMonth;
        }

        /// <summary>
        /// The month definition, balance before and balance after are the only columns specific to
        /// a month row; the other columns come from the base class.
        /// </summary>
        [ModelMapping(TableInformationKey.TimeAccountTrendMonthDefinition)]
        [DataMember(Name = nameof(MonthDefinition))]
        public MonthDefinitionBindingModel MonthDefinition { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendBalanceBeforeMonth)]
        [DataMember(Name = nameof(BalanceBeforeMonth))]
        public TimeSpan BalanceBeforeMonth { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendBalanceAfterMonth)]
        [DataMember(Name = nameof(BalanceAfterMonth))]
        public TimeSpan BalanceAfterMonth { get; set; }
    }

    /// <summary>
    /// The summed time account figures of a month or of the whole range, with the corrections they contain.
    /// </summary>
    [DataContract]
    public class TimeAccountTrendDataBindingModel
    {
        public TimeAccountTrendDataBindingModel()
        {
        }

        /// <summary>
        /// Runs for both the month rows and the sum, so its mapping applies to every row of the
        /// table.
        /// </summary>
        public TimeAccountTrendDataBindingModel(TimeAccountTrendDataDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // Overwrites the default true with the dto's value.
            IsValid = dto.IsValid;
            TotalTime = dto.TotalTime;
            TotalAbsenceTime = dto.TotalAbsenceTime;
            // The total with absence time is taken from the dto, not summed here from the total
            // and the absence time.
            TotalTimeWithAbsenceTime = dto.TotalTimeWithAbsenceTime;
            TotalAllocatedTime = dto.TotalAllocatedTime;
            // All TimeSpan figures are copied one to one; none is computed here.
            CarryOverWorkingTime = dto.CarryOverWorkingTime;
            TotalVariableTimeAccountCorrection = dto.TotalVariableTimeAccountCorrection;
            TotalFixedTimeAccountCorrection = dto.TotalFixedTimeAccountCorrection;
            HolidayTimeAccountCorrection = dto.HolidayTimeAccountCorrection;
            PremiumTimeAccountCorrection = dto.PremiumTimeAccountCorrection;
            // The three automatic corrections are copied next to the manual ones, each keeping its
            // own total.
            TotalAutoVariableTimeAccountCorrection = dto.TotalAutoVariableTimeAccountCorrection;
            TotalAutoFixedTimeAccountCorrection = dto.TotalAutoFixedTimeAccountCorrection;
            TotalAutoIncludedOvertimeTimeAccountCorrection = dto.TotalAutoIncludedOvertimeTimeAccountCorrection;
            // Premium and considered premium are separate figures, each copied as given.
            TotalPremium = dto.TotalPremium;
            TotalConsideredPremium = dto.TotalConsideredPremium;

            // Each correction list follows the same rule: materialized with ToList, one binding
            // model per dto entry, null turned into an empty sequence.
            VariableTimeAccountCorrections = dto.VariableTimeAccountCorrections?.Select(x => new GetVariableTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetVariableTimeAccountCorrectionBindingModel>();
            FixedTimeAccountCorrections = dto.FixedTimeAccountCorrections?.Select(x => new GetFixedTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetFixedTimeAccountCorrectionBindingModel>();
            HolidayTimeAccountCorrections = dto.HolidayTimeAccountCorrections?.Select(x => new GetHolidayTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetHolidayTimeAccountCorrectionBindingModel>();
            PremiumTimeAccountCorrections = dto.PremiumTimeAccountCorrections?.Select(x => new GetPremiumTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetPremiumTimeAccountCorrectionBindingModel>();
            AutoVariableTimeAccountCorrections = dto.AutoVariableTimeAccountCorrections?.Select(x => new GetAutoVariableTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetAutoVariableTimeAccountCorrectionBindingModel>();
            AutoFixedTimeAccountCorrections = dto.AutoFixedTimeAccountCorrections?.Select(x => new GetAutoFixedTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetAutoFixedTimeAccountCorrectionBindingModel>();
            AutoIncludedOvertimeTimeAccountCorrections = dto.AutoIncludedOvertimeTimeAccountCorrections?.Select(x => new GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel(x)).ToList()
                ?? Enumerable.Empty<GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel>();
        }

        /// <summary>
        /// True unless a dto says otherwise, so an object built with the parameterless constructor
        /// counts as valid.
        /// </summary>
        [DataMember(Name = nameof(IsValid))]
        public bool IsValid { get; set; } = true;

        /// <summary>
        /// TimeSpan can be negative, so negative balances or corrections pass through unchanged.
        /// </summary>
        [ModelMapping(TableInformationKey.TimeAccountTrendTotalTime)]
        [DataMember(Name = nameof(TotalTime))]
        public TimeSpan TotalTime { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalAbsenceTime)]
        [DataMember(Name = nameof(TotalAbsenceTime))]
        public TimeSpan TotalAbsenceTime { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalTimeWithAbsenceTime)]
        [DataMember(Name = nameof(TotalTimeWithAbsenceTime))]
        public TimeSpan TotalTimeWithAbsenceTime { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalAllocatedTime)]
        [DataMember(Name = nameof(TotalAllocatedTime))]
        public TimeSpan TotalAllocatedTime { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendCarryOverWorkingTime)]
        [DataMember(Name = nameof(CarryOverWorkingTime))]
        public TimeSpan CarryOverWorkingTime { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalVariableTimeAccountCorrection)]
        [DataMember(Name = nameof(TotalVariableTimeAccountCorrection))]
        public TimeSpan TotalVariableTimeAccountCorrection { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalFixedTimeAccountCorrection)]
        [DataMember(Name = nameof(TotalFixedTimeAccountCorrection))]
        public TimeSpan TotalFixedTimeAccountCorrection { get; set; }

        /// <summary>
        /// The wire name is the property name HolidayTimeAccountCorrection, while the table key
        /// reads TotalHoliday; the premium correction below has the same mismatch.
        /// </summary>
        [ModelMapping(TableInformationKey.TimeAccountTrendTotalHolidayTimeAccountCorrection)]
        [DataMember(Name = nameof(HolidayTimeAccountCorrection))]
        public TimeSpan HolidayTimeAccountCorrection { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalPremiumTimeAccountCorrection)]
        [DataMember(Name = nameof(PremiumTimeAccountCorrection))]
        public TimeSpan PremiumTimeAccountCorrection { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalAutoVariableTimeAccountCorrection)]
        [DataMember(Name = nameof(TotalAutoVariableTimeAccountCorrection))]
        public TimeSpan TotalAutoVariableTimeAccountCorrection { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalAutoFixedTimeAccountCorrection)]
        [DataMember(Name = nameof(TotalAutoFixedTimeAccountCorrection))]
        public TimeSpan TotalAutoFixedTimeAccountCorrection { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalAutoIncludedOvertimeTimeAccountCorrection)]
        [DataMember(Name = nameof(TotalAutoIncludedOvertimeTimeAccountCorrection))]
        public TimeSpan TotalAutoIncludedOvertimeTimeAccountCorrection { get; set; }

        [ModelMapping(TableInformationKey.TimeAccountTrendTotalPremium)]
        [DataMember(Name = nameof(TotalPremium))]
        public TimeSpan TotalPremium { get; set; }

        /// <summary>
        /// Both premium figures map to their own column keys, so a table can show either or both.
        /// </summary>
        [ModelMapping(TableInformationKey.TimeAccountTrendTotalConsideredPremium)]
        [DataMember(Name = nameof(TotalConsideredPremium))]
        public TimeSpan TotalConsideredPremium { get; set; }

        /// <summary>
        /// Without Name, [DataMember] serializes under the property name. These lists have no
        /// [ModelMapping], so they are not table columns.
        /// </summary>
        [DataMember]
        public IEnumerable<GetVariableTimeAccountCorrectionBindingModel> VariableTimeAccountCorrections { get; set; }

        [DataMember]
        public IEnumerable<GetFixedTimeAccountCorrectionBindingModel> FixedTimeAccountCorrections { get; set; }

        [DataMember]
        public IEnumerable<GetHolidayTimeAccountCorrectionBindingModel> HolidayTimeAccountCorrections { get; set; }

        [DataMember]
        public IEnumerable<GetPremiumTimeAccountCorrectionBindingModel> PremiumTimeAccountCorrections { get; set; }

        [DataMember]
        public IEnumerable<GetAutoVariableTimeAccountCorrectionBindingModel> AutoVariableTimeAccountCorrections { get; set; }

        [DataMember]
        public IEnumerable<GetAutoFixedTimeAccountCorrectionBindingModel> AutoFixedTimeAccountCorrections { get; set; }

        /// <summary>
        /// Like the other correction lists, the dto constructor builds it as an empty sequence
        /// rather than null.
        /// </summary>
        [DataMember]
        public IEnumerable<GetAutoIncludedOvertimeTimeAccountCorrectionBindingModel> AutoIncludedOvertimeTimeAccountCorrections { get; set; }
    }
}
