using IXSALIA.TMWeb.TMWebModel.ChangeHistory.ChangeContext;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory
{
    /// <summary>
    /// Current change history entry context.
    /// </summary>
    public interface ICurrentContextForChangeHistory
    {
        /// <summary>
        /// Context of the change currently being made; it is settable so callers can set it before
        /// change history entries are created.
        /// </summary>
        CurrentChangeContextDto CurrentChangeContext { get; set; }
    }
}
