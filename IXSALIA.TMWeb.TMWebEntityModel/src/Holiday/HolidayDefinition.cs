/*
 * Holds a holiday's name, type, appraisal and region together with its date rule, and converts
 * them to and from a dto. The date rule is a separate HolidayDateDefinition that points back to
 * this holiday and shares its key. ImportDto serves new and existing holidays alike: it creates
 * the date rule when there is none and otherwise updates it in place.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Holiday.Definition;

namespace IXSALIA.TMWeb.TMWebEntityModel.Holiday
{
    /// <summary>
    /// A holiday of a holiday region; its date rule is the date definition sharing its key.
    /// </summary>
    public class HolidayDefinition
    {
        public HolidayDefinition()
        {
        }

        public HolidayDefinition(HolidayDefinitionDto dto)
        {
            // Created before ImportDto so the back link is set, and so the holiday has a date rule
            // even when the dto carries none.
            DateDefinition = new HolidayDateDefinition { HolidayDefinition = this };
            ImportDto(dto);
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public HolidayType Type { get; set; }

        public HolidayAppraisal Appraisal { get; set; }

        public virtual HolidayDateDefinition DateDefinition { get; set; }

        public long? HolidayRegionId { get; set; }

        public virtual HolidayRegionEntity HolidayRegion { get; set; }

        public HolidayDefinitionDto ToDto()
        {
            return new HolidayDefinitionDto
            {
                Id = Id,
                Name = Name,
                Type = Type,
                Appraisal = Appraisal,
                DateDefinition = DateDefinition?.ToDto(),
                RegionId = HolidayRegionId ?? 0
            };
        }

        /// <summary>
        /// Takes every value but the Id; region 0 means no region.
        /// </summary>
        public void ImportDto(HolidayDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
            Type = dto.Type;
            Appraisal = dto.Appraisal;
            // Region 0 in the dto becomes null here, and ToDto turns null back into 0; region 7 is
            // stored as 7.
            HolidayRegionId = dto.RegionId == 0 ? (long?)null : dto.RegionId;

            // A dto without a date rule leaves the current rule unchanged rather than removing it.
            if (dto.DateDefinition != null)
            {
                if (DateDefinition == null)
                {
                    DateDefinition = new HolidayDateDefinition { HolidayDefinition = this };
                }

                DateDefinition.ImportDto(dto.DateDefinition);
            }
        }
    }
}
