/*
 * Holds one automatically created variable correction with an upper and a lower balance bound. The
 * create dto fills the definition values and, optionally, the credited times.
 * ToCalculationAutoVariableTimeAccountCorrectionDto passes the Id, staff, day, definition value
 * and both bounds to the calculation. The result is written back into CreditedTimes only, through
 * ImportICalculatedAutoTimeAccountCorrectionDto. ToDto returns the definition values and the
 * result together, and each time span is stored as ticks behind an unmapped TimeSpan property.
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
    /// A variable time account correction the contract's rules create automatically for a working
    /// day. The definition values come from the contract; the credited times are filled in by the
    /// calculation (null until calculated). Time spans are stored as ticks.
    /// </summary>
    [Table("AutoVariableTimeAccountCorrection")]
    public class AutoVariableTimeAccountCorrectionEntity
    {
        public AutoVariableTimeAccountCorrectionEntity()
        {
        }

        public AutoVariableTimeAccountCorrectionEntity(CreateAutoVariableTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            StaffId = dto.StaffId;
            WorkingDay = dto.WorkingDay.DateTime;
            // The create dto names this value CreditedHours; it is stored in CreditedTimes, the
            // same place as a calculated result.
            CreditedTimes = dto.CreditedHours;
            UpperBalanceBound = dto.UpperBalanceBound;
            LowerBalanceBound = dto.LowerBalanceBound;
            DefinitionValue = dto.DefinitionValue;
            Comment = dto.Comment;
        }

        [Key]
        public long Id { get; set; }

        public long StaffId { get; set; }

        [ForeignKey(nameof(StaffId))]
        public virtual Staff Staff { get; set; }

        public DateTime WorkingDay { get; set; }

        public long? CreditedTimesAsTicks { get; set; }

        /// <summary>
        /// Setting 2 h stores 72,000,000,000 ticks; setting null stores null, which ToDto passes on
        /// as null.
        /// </summary>
        [NotMapped]
        public TimeSpan? CreditedTimes
        {
            get => CreditedTimesAsTicks?.ToTimeSpan();
            set => CreditedTimesAsTicks = value?.Ticks;
        }

        public long? UpperBalanceBoundAsTicks { get; set; }

        [NotMapped]
        public TimeSpan? UpperBalanceBound
        {
            get => UpperBalanceBoundAsTicks?.ToTimeSpan();
            set => UpperBalanceBoundAsTicks = value?.Ticks;
        }

        /// <summary>
        /// Unlike the fixed kind, this correction also has a lower bound. Both bounds are nullable
        /// and are copied to both outgoing dtos as they are.
        /// </summary>
        public long? LowerBalanceBoundAsTicks { get; set; }

        [NotMapped]
        public TimeSpan? LowerBalanceBound
        {
            get => LowerBalanceBoundAsTicks?.ToTimeSpan();
            set => LowerBalanceBoundAsTicks = value?.Ticks;
        }

        /// <summary>
        /// Not nullable, so a new entity holds 0 ticks here until the create dto sets it.
        /// </summary>
        public long DefinitionValueAsTicks { get; set; }

        [NotMapped]
        public TimeSpan DefinitionValue
        {
            get => DefinitionValueAsTicks.ToTimeSpan();
            set => DefinitionValueAsTicks = value.Ticks;
        }

        [StringLength(250)]
        public string Comment { get; set; }

        /// <summary>
        /// Takes over the calculated credited times.
        /// </summary>
        public void ImportICalculatedAutoTimeAccountCorrectionDto(ICalculatedAutoTimeAccountCorrectionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // The definition values, comment and working day stay as created.
            CreditedTimes = dto.CreditedTimes;
        }

        /// <summary>
        /// The staff is only filled when it is loaded.
        /// </summary>
        public AutoVariableTimeAccountCorrectionDto ToDto()
        {
            return new AutoVariableTimeAccountCorrectionDto
            {
                Id = Id,
                Staff = Staff?.ToDto(),
                WorkingDay = WorkingDay.ToItensoDate(),
                CreditedTimes = CreditedTimes,
                Comment = Comment,
                UpperBalanceBound = UpperBalanceBound,
                LowerBalanceBound = LowerBalanceBound,
                DefinitionValue = DefinitionValue
            };
        }

        /// <summary>
        /// Leaves out the credited times and comment, so the calculation gets only the definition
        /// inputs.
        /// </summary>
        public CalculationAutoVariableTimeAccountCorrectionDto ToCalculationAutoVariableTimeAccountCorrectionDto()
        {
            return new CalculationAutoVariableTimeAccountCorrectionDto
            {
                Id = Id,
                StaffId = StaffId,
                WorkingDay = WorkingDay.ToItensoDate(),
                DefinitionValue = DefinitionValue,
                UpperBalanceBound = UpperBalanceBound,
                LowerBalanceBound = LowerBalanceBound
            };
        }
    }
}
