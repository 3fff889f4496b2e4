/*
 * Carries the working-day list results to the web client. Each binding model is built once from
 * its dto. Missing collections in a dto become empty collections, so clients receive lists instead
 * of nulls, while a missing overall evaluation stays null. Under [DataContract] only [DataMember]
 * properties are serialized, under the names given, and [ModelMapping] links a property to the
 * table configuration key of its column.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory.Absence;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.WorkingDayList;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels
{
    /// <summary>
    /// The working-day list of every requested staff member, the overall sums and the absence causes the lists
    /// count days for.
    /// </summary>
    [DataContract]
    public class SuperiorWorkingDayListBindingModel
    {
        public SuperiorWorkingDayListBindingModel()
        {
        }

        public SuperiorWorkingDayListBindingModel(SuperiorWorkingDayListDto dto)
        {
            // The dto is checked before any of its members is read.
            CheckUtils.EnsureNotNull(dto);

            // ToList fixes the rows at construction; a null list becomes an empty sequence.
            StaffEvaluations = dto.StaffEvaluations?.Select(x => new WorkingDayListOfSingleStaffBindingModel(x)).ToList()
                ?? Enumerable.Empty<WorkingDayListOfSingleStaffBindingModel>();
            OverallEvaluation = dto.OverallEvaluation == null ? null : new WorkingDayListBindingModel(dto.OverallEvaluation);
            // Follows the same null-to-empty rule as the staff rows.
            AbsenceCauses = dto.AbsenceCauses?.Select(x => new AbsenceCauseOfChangeOfAbsenceBindingModel(x)).ToList()
                ?? Enumerable.Empty<AbsenceCauseOfChangeOfAbsenceBindingModel>();
        }

        [DataMember(Name = nameof(StaffEvaluations))]
        public IEnumerable<WorkingDayListOfSingleStaffBindingModel> StaffEvaluations { get; set; }

        [DataMember(Name = nameof(OverallEvaluation))]
        public WorkingDayListBindingModel OverallEvaluation { get; set; }

        [DataMember(Name = nameof(AbsenceCauses))]
        public IEnumerable<AbsenceCauseOfChangeOfAbsenceBindingModel> AbsenceCauses { get; set; }
    }

    /// <summary>
    /// Day counts of a working-day list; AbsenceDaysPerAbsenceCause maps the absence cause id to its days.
    /// </summary>
    [DataContract]
    public class WorkingDayListBindingModel
    {
        public WorkingDayListBindingModel()
        {
        }

        public WorkingDayListBindingModel(WorkingDayListDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            IsValid = dto.IsValid;
            // Allocated days are doubles and can hold fractions; worked days are whole numbers.
            // Both are copied as given.
            AllocatedWorkingDays = dto.AllocatedWorkingDays;
            WorkedDays = dto.WorkedDays;
            AllocatedWorkingDaysWithoutTimeBooking = dto.AllocatedWorkingDaysWithoutTimeBooking;
            // The new dictionary is a copy, so later changes to the dto's dictionary do not reach
            // this model; a null dictionary becomes empty.
            AbsenceDaysPerAbsenceCause = new Dictionary<long, double>(dto.AbsenceDaysPerAbsenceCause ?? new Dictionary<long, double>());
        }

        /// <summary>
        /// IsValid has no table mapping; it is sent with the counts but is not a column.
        /// </summary>
        [DataMember(Name = nameof(IsValid))]
        public bool IsValid { get; set; }

        [ModelMapping(TableInformationKey.WorkingDayListAllocatedWorkingDays)]
        [DataMember(Name = nameof(AllocatedWorkingDays))]
        public double AllocatedWorkingDays { get; set; }

        [ModelMapping(TableInformationKey.WorkingDayListWorkedDays)]
        [DataMember(Name = nameof(WorkedDays))]
        public int WorkedDays { get; set; }

        [ModelMapping(TableInformationKey.WorkingDayListAllocatedWorkingDaysWithoutTimeBooking)]
        [DataMember(Name = nameof(AllocatedWorkingDaysWithoutTimeBooking))]
        public double AllocatedWorkingDaysWithoutTimeBooking { get; set; }

        [ModelMapping(TableInformationKey.WorkingDayListAbsenceDaysForAbsenceCause)]
        [DataMember(Name = nameof(AbsenceDaysPerAbsenceCause))]
        public IDictionary<long, double> AbsenceDaysPerAbsenceCause { get; set; }
    }

    /// <summary>
    /// The working-day list of one staff member (a row of the working-day list table).
    /// </summary>
    [DataContract]
    public class WorkingDayListOfSingleStaffBindingModel : WorkingDayListBindingModel
    {
        public WorkingDayListOfSingleStaffBindingModel()
        {
        }

        /// <summary>
        /// The base constructor copies the counts before the staff data is added.
        /// </summary>
        public WorkingDayListOfSingleStaffBindingModel(WorkingDayListOfSingleStaffDto dto) : base(dto)
        {
            // The staff number gets its own property so it maps to its own table column; it is
            // null when the dto has no staff.
            StaffNumber = dto.Staff?.StaffNumber;
            Staff = new MinimumStaffBindingModel(dto.Staff);
        }

        [ModelMapping(TableInformationKey.WorkingDayListStaffNumber)]
        [DataMember(Name = nameof(StaffNumber))]
        public long? StaffNumber { get; set; }

        [ModelMapping(TableInformationKey.WorkingDayListStaff)]
        [DataMember(Name = nameof(Staff))]
        public MinimumStaffBindingModel Staff { get; set; }
    }
}
