#pragma warning disable CS1591

namespace IXSALIA.TMWeb.TMWebModel.MandatoryOvertime
{
    /// <summary>
    /// Event that is to excecute if a mandatory overtime is changed.
    /// </summary>
    public class MandatoryOvertimeChangedEvent : DtoChangedEvent<MandatoryOvertimeDto>
    {
        /// <summary>
        /// Passes the change type explicitly and carries only one record, with no previous record.
        /// </summary>
        public MandatoryOvertimeChangedEvent(ChangedEventType changedEvent, MandatoryOvertimeDto mandatoryOvertime)
            : base(changedEvent, mandatoryOvertime)
        { }

        /// <summary>
        /// Carries the new record with the one it replaced; no change type is passed to the base
        /// here.
        /// </summary>
        public MandatoryOvertimeChangedEvent(MandatoryOvertimeDto mandatoryOvertime, MandatoryOvertimeDto oldMandatoryOvertime)
            : base(mandatoryOvertime, oldMandatoryOvertime)
        { }

    }
}
