/*
 * Copies the identifying fields of a shift schedule DTO (id, number, name and description) into a
 * serializable object. It has one constructor that leaves everything at its defaults and one that
 * fills the fields from MinimalShiftScheduleDto.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// A shift schedule without its daily work and shift schedules, sequence definitions and groups.
    /// </summary>
    [DataContract]
    public class MinimalShiftScheduleBindingModel
    {
        public MinimalShiftScheduleBindingModel() { }

        public MinimalShiftScheduleBindingModel(MinimalShiftScheduleDto dto)
        {
            // Every assignment below reads dto, so it is checked first. The string fields are
            // copied as given, including null.
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;
        }

        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Description))]
        public string Description { get; set; }
    }
}
