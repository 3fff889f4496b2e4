using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Schedules.Week;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    public interface IMandatoryOvertimeDataAccessor
    {
        /// <summary>
        /// Erstellt eine neues verordnetes Zeitguthaben.
        /// </summary>
        /// <param name="mandatoryOvertimeToCreate">Zu erstellendes verordnetes Zeitguthaben.</param>
        /// <returns>Das erstellte verordnete Zeitguthaben.</returns>
        Task<MandatoryOvertimeDto> CreateMandatoryOvertimeAsync(CreateMandatoryOvertimeDto mandatoryOvertimeToCreate, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert das verordnete Zeitguthaben mit der angegebenen Id.
        /// </summary>
        /// <param name="mandatoryOvertimeId">Id des verordneten Zeitguthabens.</param>
        /// <returns>Das gesuchte verordnete Zeitguthaben, sonst null.</returns>
        Task<MandatoryOvertimeDto> GetMandatoryOvertimeAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die verordneten Zeitguthaben der angegebenen Mitarbeiter im angegebenen Zeitraum.
        /// </summary>
        /// <param name="staffIds">Ids der Mitarbeiter, deren verordnete Zeitguthaben geliefert werden sollen.</param>
        /// <param name="workingDays">Datumsintervall, an dem die verordneten Zeitguthaben dauern.</param>
        /// <returns>Die verordneten Zeitguthaben für die Angabe.</returns>
        Task<IEnumerable<MandatoryOvertimeDto>> GetMandatoryOvertimesAsync(IEnumerable<long> staffIds,
            IDateFrame workingDays,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Liefert die verordneten Zeitguthaben der angegebenen Mitarbeiter im angegebenen Zeitraum.
        /// </summary>
        /// <param name="staffIds">ID des Mitarbeiters, deren verordnete Zeitguthaben geliefert werden sollen.</param>
        /// <param name="workingDays">Datumsintervall, an dem die verordneten Zeitguthaben dauern.</param>
        /// <returns>Die verordneten Zeitguthaben für die Angabe.</returns>
        Task<IEnumerable<CalculationMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(IEnumerable<long> staffIds,
            IDateFrame workingDays,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Bearbeitet das angegebene verordnete Zeitguthaben.
        /// </summary>
        /// <param name="mandatoryOvertimeToEdit">Das zu editierende verordnete Zeitguthaben.</param>
        /// <returns>Das bearbeitete verordnete Zeitguthaben.</returns>
        Task<MandatoryOvertimeDto> EditMandatoryOvertimeAsync(EditMandatoryOvertimeDto mandatoryOvertimeToEdit, CancellationToken cancellationToken = default);

        /// <summary>
        /// Löscht das angegebene verordnete Zeitguthaben.
        /// </summary>
        /// <param name="mandatoryOvertimeId">Id des verordneten Zeitguthabens.</param>
        /// <returns>Das gelöschte verordnete Zeitguthaben, sonst null.</returns>
        Task<MandatoryOvertimeDto> DeleteMandatoryOvertimeAsync(long mandatoryOvertimeId, CancellationToken cancellationToken = default);
    }
}
