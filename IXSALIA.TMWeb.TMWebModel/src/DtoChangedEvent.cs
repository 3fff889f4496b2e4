/*
 * Generic base for change notifications about a DTO, recording the kind of change, the new DTO
 * and, for edits, the previous one.
 */
namespace IXSALIA.TMWeb.TMWebModel {
    public abstract class DtoChangedEvent<DtoT> {
        protected DtoChangedEvent(ChangedEventType changedEvent, DtoT dto) {
            ChangedEvent = changedEvent;
            Dto = dto;
        }

        protected DtoChangedEvent(DtoT dto, DtoT oldDto) : this(ChangedEventType.Edited, dto) {
            OldDto = oldDto;
        }

        public ChangedEventType ChangedEvent { get; set; }
        public DtoT Dto { get; set; }
        public DtoT OldDto { get; set; }
    }
}
