/*
 * Holds one automatically created included-overtime correction for a staff member and working day.
 * Unlike the fixed and variable kinds it carries no definition values. The calculation dto gets
 * only the Id, staff and day, and the calculated result comes back through
 * ImportICalculatedAutoTimeAccountCorrectionDto into CreditedWorkingTimes. ToDto exposes that
 * value under the dto's CreditedTimes name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebEntityModel.TimeAccountCorrection
{
    /// <summary>
    /// Corrects the overtime that the contract's included overtime covers on a working day. The
    /// credited working times are filled in by the calculation (null until calculated) and stored
    /// as ticks.
    /// </summary>
    [Table("AutoIncludedOvertimeTimeAccountCorrection")]
    public class AutoIncludedOvertimeTimeAccountCorrectionEntity
    {
        public AutoIncludedOvertimeTimeAccountCorrectionEntity()
        {
        }

        public AutoIncludedOvertimeTimeAccountCorrectionEntity(CreateAutoIncludedOvertimeTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            WorkingDay = dto.WorkingDay.DateTime;
            // A create dto may already carry credited working times; a null value keeps the column
            // null.
            CreditedWorkingTimes = dto.CreditedWorkingTimes;
            Comment = dto.Comment;
        }

        [Key]
        public long Id { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }

        public DateTime WorkingDay { get; set; }

        public long? CreditedWorkingTimesAsTicks { get; set; }

        /// <summary>
        /// Kept in CreditedWorkingTimesAsTicks, so 45 minutes is stored as 27,000,000,000 ticks and
        /// null as null.
        /// </summary>
        [NotMapped]
        public TimeSpan? CreditedWorkingTimes
        {
            get => CreditedWorkingTimesAsTicks?.ToTimeSpan();
            set => CreditedWorkingTimesAsTicks = value?.Ticks;
        }

        [StringLength(250)]
        public string Comment { get; set; }

        /// <summary>
        /// Takes over the calculated credited times.
        /// </summary>
        public void ImportICalculatedAutoTimeAccountCorrectionDto(ICalculatedAutoTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // The shared result interface names the value CreditedTimes; here it lands in
            // CreditedWorkingTimes.
            CreditedWorkingTimes = dto.CreditedTimes;
        }

        /// <summary>
        /// The staff is only filled when it is loaded.
        /// </summary>
        public AutoIncludedOvertimeTimeAccountCorrectionDto ToDto()
        {
            return new AutoIncludedOvertimeTimeAccountCorrectionDto
            {
                Id = Id,
                Staff = Staff?.ToDto(),
                WorkingDay = WorkingDay.ToItensoDate(),
                CreditedTimes = CreditedWorkingTimes,
                Comment = Comment
            };
        }

        /// <summary>
        /// Carries no times at all, so stored credited working times are not sent to the
        /// calculation.
        /// </summary>
        public CalculationAutoIncludedOvertimeTimeAccountCorrectionDto ToCalculationAutoIncludedOvertimeTimeAccountCorrectionDto()
        {
            return new CalculationAutoIncludedOvertimeTimeAccountCorrectionDto
            {
                Id = Id,
                StaffId = StaffId,
                WorkingDay = WorkingDay.ToItensoDate()
            };
        }
    }
}
