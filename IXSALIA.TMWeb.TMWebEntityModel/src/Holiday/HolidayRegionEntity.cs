/*
 * Maps a holiday region between its table and the region DTOs. The create constructor and
 * ImportEditHolidayRegionDto take only the name from their DTO, and ToDto reads back Id, name and
 * the default flag. No DTO here sets IsDefault.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Holiday.Region;

namespace IXSALIA.TMWeb.TMWebEntityModel.Holiday
{
    /// <summary>
    /// A region with holidays of its own; exactly one region is the default.
    /// </summary>
    [Table("HolidayRegion")]
    public class HolidayRegionEntity
    {
        public HolidayRegionEntity()
        {
        }

        public HolidayRegionEntity(CreateHolidayRegionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
        }

        public long Id { get; set; }

        [MaxLength(ValidationLengths.NormalInput)]
        public string Name { get; set; }

        public bool IsDefault { get; set; }

        public HolidayRegionDto ToDto()
        {
            return new HolidayRegionDto
            {
                Id = Id,
                Name = Name,
                IsDefault = IsDefault
            };
        }

        /// <summary>
        /// Edits only the name; Id and IsDefault keep their stored values.
        /// </summary>
        public void ImportEditHolidayRegionDto(EditHolidayRegionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Name = dto.Name;
        }
    }
}
