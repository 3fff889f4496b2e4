#region Using Statements

using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.Absence;
#endregion

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.WorkingDayList
{
    /// <summary>
    /// All working days for each requested staff including (all) data evaluation for the requestes staff and the requested time period.
    /// Due to the possibilities of current extensions, data evaluation values can be null.
    /// </summary>
    public class SuperiorWorkingDayListDto 
    {
        public SuperiorWorkingDayListDto() { } 

        public IEnumerable<WorkingDayListOfSingleStaffDto> StaffEvaluations { get; set; }

        public WorkingDayListDto OverallEvaluation { get; set; }

        public IEnumerable<AbsenceCauseDto> AbsenceCauses { get; set; }
    }

    /// <summary>
    /// Day counts shared by the overall list and each staff's list. AbsenceDaysPerAbsenceCause
    /// starts as an empty dictionary, not null.
    /// </summary>
    public class WorkingDayListDto
    {
        /// <summary>
        /// Map of AbsenceCause.ID to count of days in whole working days the special absence cause was used.
        /// </summary>
        public IDictionary<long, double> AbsenceDaysPerAbsenceCause { get; set; } = new Dictionary<long, double>();

        /// <summary>
        /// Basic parameter-less constructor to support de-/serialization.
        /// </summary>
        public WorkingDayListDto() { }

        /// <summary>
        /// Copy constructor..
        /// </summary>
        public WorkingDayListDto(WorkingDayListDto dto)
        {
            this.ImportDto(dto);
        }

        public virtual bool IsValid { get; set; }

        /// <summary>
        /// A double can hold fractions of a day such as 0.5; WorkedDays counts whole days only.
        /// </summary>
        public double AllocatedWorkingDays { get; set; }

        public int WorkedDays { get; set; }

        public double AllocatedWorkingDaysWithoutTimeBooking { get; set; }

        public void ImportDto(WorkingDayListDto dto)
        {
            this.IsValid = dto.IsValid;
            this.AllocatedWorkingDays = dto.AllocatedWorkingDays;
            this.WorkedDays = dto.WorkedDays;
            this.AllocatedWorkingDaysWithoutTimeBooking = dto.AllocatedWorkingDaysWithoutTimeBooking;
            
            // Clear first, because Add throws on a duplicate key and re-importing into a filled
            // object would otherwise fail. Entries are copied one by one, so later changes to the
            // source map do not reach this one.
            this.AbsenceDaysPerAbsenceCause.Clear();
            foreach (var absenceEvaluation in dto.AbsenceDaysPerAbsenceCause) { this.AbsenceDaysPerAbsenceCause.Add(absenceEvaluation); }
        }
    }

    /// <summary>
    /// Extended <see cref="WorkingDayListDto"/>, working days for a single staffed person.
    /// </summary>
    public class WorkingDayListOfSingleStaffDto : WorkingDayListDto
    {

        /// <summary>
        /// Basic parameter-less constructor to support de-/serialization.
        /// </summary>
        public WorkingDayListOfSingleStaffDto() : base() { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public WorkingDayListOfSingleStaffDto(WorkingDayListOfSingleStaffDto dto) : base()
        {
            // Overload resolution picks ImportDto(WorkingDayListOfSingleStaffDto), so Staff is
            // copied as well as the base values.
            this.ImportDto(dto);
        }

        public StaffDto Staff { get; set; }

        /// <summary>
        /// Override validity of the daily evaluations over the evaluated time span.
        /// </summary>
        public override bool IsValid { get; set; }

        public void ImportDto(WorkingDayListOfSingleStaffDto dto)
        {
            base.ImportDto(dto);
            this.IsValid = dto.IsValid;
            // Staff gets a new StaffDto built from the source's, not the same reference.
            this.Staff = new StaffDto(dto.Staff);
        }
    }
}
