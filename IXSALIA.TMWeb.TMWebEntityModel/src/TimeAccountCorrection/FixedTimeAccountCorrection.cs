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
    /// Sets a staff member's time account balance to a fixed value on one working day.
    /// </summary>
    public class FixedTimeAccountCorrection
    {
        public FixedTimeAccountCorrection()
        {
        }

        public FixedTimeAccountCorrection(CreateFixedTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            WorkingDay = dto.WorkingDay.DateTime;
            FixedBalance = dto.FixedBalance;
            Comment = dto.Comment;
        }

        [Key]
        public long Id { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }

        public DateTime WorkingDay { get; set; }

        /// <summary>
        /// The balance in ticks.
        /// </summary>
        public long FixedBalanceAsTicks { get; set; }

        [NotMapped]
        public TimeSpan FixedBalance
        {
            get => FixedBalanceAsTicks.ToTimeSpan();
            set => FixedBalanceAsTicks = value.Ticks;
        }

        [StringLength(250)]
        public string Comment { get; set; }

        /// <summary>
        /// Takes over the staff, the working day, the balance and the comment; the Id stays.
        /// </summary>
        public void ImportEditFixedTimeAccountCorrectionDto(EditFixedTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            WorkingDay = dto.WorkingDay.DateTime;
            FixedBalance = dto.FixedBalance;
            Comment = dto.Comment;
        }

        /// <summary>
        /// The staff is taken as far as it is loaded; otherwise only its Id is set.
        /// </summary>
        public FixedTimeAccountCorrectionDto ToDto()
        {
            return new FixedTimeAccountCorrectionDto
            {
                Id = Id,
                Staff = Staff?.ToDto() ?? new StaffDto { Id = StaffId },
                WorkingDay = WorkingDay.ToItensoDate(),
                FixedBalance = FixedBalance,
                Comment = Comment
            };
        }

        public CalculationFixedTimeAccountCorrectionDto ToCalculationFixedTimeAccountCorrectionDto()
        {
            return new CalculationFixedTimeAccountCorrectionDto
            {
                StaffId = StaffId,
                WorkingDay = WorkingDay.ToItensoDate(),
                FixedBalance = FixedBalance
            };
        }
    }
}
