using Itenso.TimePeriod;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using ItensoTimePeriodLibraryUtils = IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;

namespace IXSALIA.TMWeb.TMWebShift.Extension.DatabaseAccessor
{
  /// <summary>
  /// Data access for assigning staff to shift groups by date within a shift schedule.
  /// </summary>
  public interface IShiftGroupAssignmentDataAccessor
  {
    /// <summary>
    ///   Liefert alle ShiftGroupAssignments zu den angegebenen Filterabfragen.
    /// </summary>
    Task<IEnumerable<GetShiftGroupAssignmentDto>> GetAllForShiftScheduleAndStaffAsync(long shiftScheduleId, long staffId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert eine spezifische ShiftGroupAssignment zu den angegebenen Primärschlüssel.
    /// </summary>
    Task<GetShiftGroupAssignmentDto> GetSingleAsync(long id, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Erstellt eine ShiftGroupAssignment.
    /// </summary>
    Task<GetShiftGroupAssignmentDto> CreateAsync(CreateShiftGroupAssignmentDto createDto, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Returns the deleted assignment so callers can see what was removed.
    /// </summary>
    Task<GetShiftGroupAssignmentDto> DeleteSingleAsync(long id, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Prüft, ob eine ShiftGroupAssignment mit den Attributen staffId, shiftScheduleId und date existiert.
    /// </summary>
    Task<bool> IsAssignmentExistingAsync(long staffId, long shiftScheduleId, Date date, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert eine ShiftGroupAssignment mit den Attributen staffId, shiftScheduleId und date
    /// </summary>
    Task<GetShiftGroupAssignmentDto> GetAssignmentByAttributesAsync(long staffId, long shiftScheduleId, Date date, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert alle Zuweisungen für den angegebenen Mitarbeiter und den angegebenen Dienstplan.
    /// </summary>
    Task<ShiftGroupAssignmentsForStaffAndShiftSchedule> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(long staffId, long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert alle Zuweisungen (nur Zuweisungstag und Dienstgruppen-ID) zu
    ///   den angegebenen Mitarbeitern und Schichtplänen, die im Zeitraum der angegebenen Arbeitstage liegen.
    ///   Wenn keine Arbeitstage übergeben wurden, dann wird der gesamte Zeitraum der möglichen Zuweisungen angenommen.
    /// </summary>
    Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForStaffAndShiftScheduleAsync(IEnumerable<long> staffIds, IEnumerable<long> shiftScheduleIds, ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame workingDays, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert alle Zuweisungen für alle Mitarbeiter zu dem angegebenen Dienstplan.
    ///   Die Zuweisungen sind auf den Arbeitszeitraum begrenzt.
    /// </summary>
    Task<IEnumerable<ShiftGroupAssignmentsForStaffAndShiftSchedule>> GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(long shiftScheduleId, ItensoTimePeriodLibraryUtils.DateInterval.IDateFrame workingDays = null, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert alle zugewiesenen Stammdaten (PrimärsSchlüssel des Stammdaten) und die dazu gehörenden
    ///   ersten Zuweisungstag) für die angegebene ShiftSequenceDefinitionId und ShiftScheduleId.
    /// </summary>
    Task<IDictionary<long, Date>> GetAssignedStaffWithFirstDateOfAssignmentForShiftSequenceDefinitionAsync(long shiftScheduleId, long shiftSequenceDefinitionId, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    ///   Liefert die Ids der Contracts, welche die angegebene Schiftschedule verwenden.
    /// </summary>
    Task<IEnumerable<long>> GetContractsWithShiftScheduleAsync(long shiftScheduleId, CancellationToken cancellationToken = default(CancellationToken));
  }
}
