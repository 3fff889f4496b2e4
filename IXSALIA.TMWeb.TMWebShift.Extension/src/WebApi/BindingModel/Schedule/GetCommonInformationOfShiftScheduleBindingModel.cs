/*
 * Response form of a shift schedule's number, name and description. The constructor fills it from
 * the common information DTO, mirroring that DTO field for field without an id, and each value
 * serializes under its property name.
 */
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule
{
    /// <summary>
    /// Number, name and description of a shift schedule.
    /// </summary>
    [DataContract]
    public class GetCommonInformationOfShiftScheduleBindingModel
    {
        public GetCommonInformationOfShiftScheduleBindingModel() { }

        public GetCommonInformationOfShiftScheduleBindingModel(CommonInformationOfShiftScheduleDto dto)
        {
            // The null check runs before any value is copied from the DTO.
            CheckUtils.EnsureNotNull(dto);

            Number = dto.Number;
            Name = dto.Name;
            Description = dto.Description;
        }

        [DataMember(Name = nameof(Number))]
        public long Number { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Description))]
        public string Description { get; set; }
    }
}
