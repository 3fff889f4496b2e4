/*
 * Maps one staff member's mandatory overtime between the create or edit dto, the stored row and
 * two outgoing dtos. Incoming working days arrive as a date frame and are flattened into the first
 * and last working day columns. ToWorkingDays rebuilds the frame from those two columns for both
 * ToDto and the calculation dto. Start time, end time, impact and the non-working-day flag live in
 * the base entity and are copied through unchanged in both directions.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// Mandatory overtime of one staff member on the working days from first to last.
    /// </summary>
    [Table("MandatoryOvertime")]
    public class StaffMandatoryOvertimeEntity : BaseMandatoryOvertimeEntity
    {
        /// <summary>
        /// Leaves every value at its default, with StaffId 0 and both working days at DateTime's
        /// default, until an import or the loader fills it.
        /// </summary>
        public StaffMandatoryOvertimeEntity()
        {
        }

        public StaffMandatoryOvertimeEntity(CreateMandatoryOvertimeDto dto)
        {
            // Delegates to the import so that creating and editing fill the entity through one
            // mapping.
            ImportCreateMandatoryOvertimeDto(dto);
        }

        public long Id { get; set; }

        public long StaffId { get; set; }

        public virtual Staff Staff { get; set; }

        /// <summary>
        /// The staff member is given when loaded or loadable.
        /// </summary>
        public MandatoryOvertimeDto ToDto()
        {
            return new MandatoryOvertimeDto
            {
                Id = Id,
                Staff = Staff?.ToDto(),
                WorkingDays = ToWorkingDays(),
                StartTime = StartTime,
                EndTime = EndTime,
                Impact = Impact,
                EvaluateWorkingTimesOnNonWorkingDay = EvaluateWorkingTimesOnNonWorkingDay
            };
        }

        /// <summary>
        /// Unlike ToDto it carries the StaffId instead of a staff dto and has no Id, so it needs no
        /// loaded Staff.
        /// </summary>
        public CalculationMandatoryOvertimeDto ToCalculationMandatoryOvertimeDto()
        {
            return new CalculationMandatoryOvertimeDto
            {
                StaffId = StaffId,
                WorkingDays = ToWorkingDays(),
                StartTime = StartTime,
                EndTime = EndTime,
                Impact = Impact,
                EvaluateWorkingTimesOnNonWorkingDay = EvaluateWorkingTimesOnNonWorkingDay
            };
        }

        /// <summary>
        /// Takes every value but the Id, also from an edit dto.
        /// </summary>
        public void ImportCreateMandatoryOvertimeDto(CreateMandatoryOvertimeDto dto)
        {
            CheckUtils.EnsureNotNull(dto, dto.WorkingDays);

            StaffId = dto.StaffId;
            // A frame from the 3rd to the 7th of a month is kept as FirstWorkingDay = 3rd and
            // LastWorkingDay = 7th, and ToWorkingDays turns that pair back into the same frame.
            FirstWorkingDay = dto.WorkingDays.FirstDate.DateTime;
            LastWorkingDay = dto.WorkingDays.LastDate.DateTime;
            StartTime = dto.StartTime;
            EndTime = dto.EndTime;
            Impact = dto.Impact;
            EvaluateWorkingTimesOnNonWorkingDay = dto.EvaluateWorkingTimesOnNonWorkingDay;
        }

        private IDateFrame ToWorkingDays()
        {
            return new DateFrame(FirstWorkingDay.ToItensoDate(), LastWorkingDay.ToItensoDate());
        }
    }
}
