using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Staff;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;

namespace IXSALIA.TMWeb.TMWebEntityModel.TimeAccountCorrection
{
    /// <summary>
    /// Hours added to (or, when negative, taken from) a staff member's time account on one
    /// working day.
    /// </summary>
    public class VariableTimeAccountCorrection
    {
        public VariableTimeAccountCorrection()
        {
        }

        /// <summary>
        /// The dto's Id is not taken over; the working day keeps only its date.
        /// </summary>
        public VariableTimeAccountCorrection(VariableTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            WorkingDay = dto.WorkingDay.DateTime;
            CreditedHoursAsTimeSpan = dto.CreditedHours;
            Comment = dto.Comment;
        }

        [Key]
        public long Id { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }

        public DateTime WorkingDay { get; set; }

        /// <summary>
        /// The credited hours in ticks.
        /// </summary>
        public long CreditedHours { get; set; }

        [NotMapped]
        public TimeSpan CreditedHoursAsTimeSpan
        {
            get => CreditedHours.ToTimeSpan();
            set => CreditedHours = value.Ticks;
        }

        [StringLength(250)]
        public string Comment { get; set; }

        /// <summary>
        /// The staff is taken as far as it is loaded; otherwise only its Id is set.
        /// </summary>
        public VariableTimeAccountCorrectionDto ToDto()
        {
            return new VariableTimeAccountCorrectionDto
            {
                Id = Id,
                Staff = Staff?.ToDto() ?? new StaffDto { Id = StaffId },
                WorkingDay = WorkingDay.ToItensoDate(),
                CreditedHours = CreditedHoursAsTimeSpan,
                Comment = Comment
            };
        }

        public CalculationVariableTimeAccountCorrectionDto ToCalculationVariableTimeAccountCorrectionDto()
        {
            return new CalculationVariableTimeAccountCorrectionDto
            {
                StaffId = StaffId,
                WorkingDay = WorkingDay.ToItensoDate(),
                CreditedHours = CreditedHoursAsTimeSpan
            };
        }
    }
}
