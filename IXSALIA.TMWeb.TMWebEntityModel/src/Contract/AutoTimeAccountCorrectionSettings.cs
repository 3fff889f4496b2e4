/*
 * Stores a contract's automatic time account correction as non-nullable columns on the contract
 * row and converts it to and from the dto. A null dto yields the disabled state and ToDto turns
 * the disabled state back into null, so IsEnabled records whether the dto existed. Each optional
 * balance bound is likewise split into an enabled flag and a tick count.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract
{
    /// <summary>
    /// The automatic time account correction of a contract, stored as the
    /// AutoTimeAccountCorrectionSettings_ columns of the contract. Not enabled means no automatic
    /// correction; a bound that is not enabled does not apply.
    /// </summary>
    [ComplexType]
    public class AutoTimeAccountCorrectionSettings
    {
        public AutoTimeAccountCorrectionSettings()
        {
        }

        public AutoTimeAccountCorrectionSettings(AutoTimeAccountCorrectionSettingsOfContractDto dto)
        {
            // A null dto leaves the defaults: IsEnabled false, all ticks 0, no comment, both
            // bounds disabled.
            if (dto == null)
            {
                return;
            }

            IsEnabled = true;
            Type = dto.Type;
            ValueAsTicks = dto.Value.Ticks;
            Comment = dto.Comment;
            // A missing bound is stored as flag false and 0 ticks, so the flag, not the tick
            // value, says whether it applies; an upper bound of 10 hours gives true and
            // 360,000,000,000.
            IsUpperBalanceBoundEnabled = dto.UpperBalanceBound.HasValue;
            UpperBalanceBoundAsTicks = dto.UpperBalanceBound?.Ticks ?? 0;
            IsLowerBalanceBoundEnabled = dto.LowerBalanceBound.HasValue;
            LowerBalanceBoundAsTicks = dto.LowerBalanceBound?.Ticks ?? 0;
        }

        public bool IsEnabled { get; set; }

        public AutoTimeAccountCorrectionType Type { get; set; }

        public long ValueAsTicks { get; set; }

        [MaxLength(ValidationLengths.VeryLongInput)]
        public string Comment { get; set; }

        public bool IsUpperBalanceBoundEnabled { get; set; }

        public long UpperBalanceBoundAsTicks { get; set; }

        public bool IsLowerBalanceBoundEnabled { get; set; }

        public long LowerBalanceBoundAsTicks { get; set; }

        /// <summary>
        /// Null when the correction is not enabled.
        /// </summary>
        public AutoTimeAccountCorrectionSettingsOfContractDto ToDto()
        {
            // When disabled, the stored type, value and bounds are not returned at all.
            if (!IsEnabled)
            {
                return null;
            }

            return new AutoTimeAccountCorrectionSettingsOfContractDto
            {
                Type = Type,
                Value = TimeSpan.FromTicks(ValueAsTicks),
                Comment = Comment,
                UpperBalanceBound = IsUpperBalanceBoundEnabled ? TimeSpan.FromTicks(UpperBalanceBoundAsTicks) : (TimeSpan?)null,
                LowerBalanceBound = IsLowerBalanceBoundEnabled ? TimeSpan.FromTicks(LowerBalanceBoundAsTicks) : (TimeSpan?)null
            };
        }
    }
}
