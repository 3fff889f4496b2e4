/*
 * Typed change event for absence causes; both constructors only forward their arguments to the
 * DtoChangedEvent base and add no state.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public class AbsenceCauseChangedEvent : DtoChangedEvent<AbsenceCauseDto>
    {
        #region Public Methods

        public AbsenceCauseChangedEvent(ChangedEventType changedEvent, AbsenceCauseDto absenceCause)
            : base(changedEvent, absenceCause)
        {
        }

        /// <summary>
        /// Current value comes first and the previous value second, passed to the base in that
        /// order.
        /// </summary>
        public AbsenceCauseChangedEvent(AbsenceCauseDto absenceCause, AbsenceCauseDto oldAbsenceCause)
            : base(absenceCause, oldAbsenceCause)
        {
        }

        #endregion Public Methods
    }
}
