using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Contract;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract
{
    /// <summary>
    /// The overtime included in a contract, stored as the IncludedOvertimeSettings_ columns of the
    /// contract. No value means the contract includes no overtime.
    /// </summary>
    [ComplexType]
    public class IncludedOvertimeSettings
    {
        public IncludedOvertimeSettings()
        {
        }

        public IncludedOvertimeSettings(IncludedOvertimeSettingsDto dto)
        {
            ValueAsTicks = dto?.Value.Ticks;
            Comment = dto?.Comment;
        }

        public long? ValueAsTicks { get; set; }

        [MaxLength(ValidationLengths.VeryLongInput)]
        public string Comment { get; set; }

        /// <summary>
        /// Null when no value is set.
        /// </summary>
        public IncludedOvertimeSettingsDto ToDto()
        {
            if (!ValueAsTicks.HasValue)
            {
                return null;
            }

            return new IncludedOvertimeSettingsDto
            {
                Value = TimeSpan.FromTicks(ValueAsTicks.Value),
                Comment = Comment
            };
        }
    }
}
