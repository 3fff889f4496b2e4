/*
 * Holds one mandatory-overtime setting for a whole staff group. It is built from the stored
 * GroupMandatoryOvertimeEntity, and the entity's first and last working day are joined into one
 * WorkingDays frame. ToCalculationMandatoryOvertimeDto then turns the group setting into a
 * per-staff, per-day CalculationMandatoryOvertimeDto. It keeps the time window, impact and
 * non-working-day flag, but swaps the group id for a staff id and the date range for the single
 * date given.
 */
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime
{
    /// <summary>
    /// Dto für den Berechnungskern (QZG) enthält nur die Pflichtmehrarbeitssetzungen. Daher wird hier nicht der Mitarbeiter sondern die Mitarbeitergruppe gehalten.
    /// </summary>
    public class CalculationGroupMandatoryOvertimeDto
    {
        public CalculationGroupMandatoryOvertimeDto()
        {
        }

        public CalculationGroupMandatoryOvertimeDto(GroupMandatoryOvertimeEntity entity)
        {
            ImportEntity(entity);
        }

        public long StaffGroupId { get; set; }

        public IDateFrame WorkingDays { get; set; }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public MandatoryOvertimeImpactType Impact { get; set; }
        public bool EvaluateWorkingTimesOnNonWorkingDay { get; set; }

        private void ImportEntity(GroupMandatoryOvertimeEntity entity)
        {
            CheckUtils.EnsureNotNull(entity);
            StaffGroupId = entity.StaffGroupId;
            // The two stored day values are converted to Itenso dates and combined, so WorkingDays
            // spans from FirstWorkingDay to LastWorkingDay.
            WorkingDays = new DateFrame(entity.FirstWorkingDay.ToItensoDate(), entity.LastWorkingDay.ToItensoDate());
            StartTime = entity.StartTime;
            EndTime = entity.EndTime;
            Impact = entity.Impact;
            EvaluateWorkingTimesOnNonWorkingDay = entity.EvaluateWorkingTimesOnNonWorkingDay;
        }

        /// <summary>
        /// The result covers only the given date, not this group's WorkingDays, and carries no
        /// group id; for example, with WorkingDays 1 to 31 March and date 5 March, the result's
        /// WorkingDays is the frame built from 5 March alone.
        /// </summary>
        public CalculationMandatoryOvertimeDto ToCalculationMandatoryOvertimeDto(long staffId, Date date)
        {
            return new CalculationMandatoryOvertimeDto()
            {
                StaffId = staffId,
                WorkingDays = date.ToDateFrame(),
                StartTime = StartTime,
                EndTime = EndTime,
                Impact = Impact,
                EvaluateWorkingTimesOnNonWorkingDay = EvaluateWorkingTimesOnNonWorkingDay
            };
        }
    }
}
