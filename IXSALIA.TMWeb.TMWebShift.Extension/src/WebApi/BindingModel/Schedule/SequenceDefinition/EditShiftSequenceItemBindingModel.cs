/*
 * Maps one posted sequence position to EditShiftSequenceItemDto, copying the position and the
 * optional daily shift schedule id without any checks.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition
{
    /// <summary>
    /// One position of a shift sequence to store.
    /// </summary>
    [DataContract]
    public class EditShiftSequenceItemBindingModel
    {
        public EditShiftSequenceItemDto ToDto()
        {
            return new EditShiftSequenceItemDto
            {
                Position = Position,
                DailyShiftScheduleId = DailyShiftScheduleId
            };
        }

        [DataMember(Name = nameof(Position))]
        public int Position { get; set; }

        /// <summary>
        /// A null is passed to the DTO unchanged, and no range or existence check happens here.
        /// </summary>
        [DataMember(Name = nameof(DailyShiftScheduleId))]
        public long? DailyShiftScheduleId { get; set; }
    }
}
