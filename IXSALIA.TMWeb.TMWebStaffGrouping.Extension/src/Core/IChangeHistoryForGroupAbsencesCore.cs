/*
 * Extends IChangeHistoryCore for group absences. Entries can be read, taking an optional time
 * frame and entry creator. A new entry can be recorded from a change type together with the old
 * and new absence values.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core
{
  public interface IChangeHistoryForGroupAbsencesCore : IChangeHistoryCore
  {
    Task<IEnumerable<ChangeHistoryEntryForGroupAbsenceDto>> GetChangeEntriesForGroupAbsencesAsync(ITimeFrame interval = null, long entryCreator = 0, CancellationToken cancellationToken = default);
    Task<ChangeHistoryEntryForGroupAbsenceDto> CreateChangeHistoryEntryForGroupAbsencesAsync(GroupAbsenceChangeType changeType, GroupAbsenceDto oldValue, GroupAbsenceDto newValue, CancellationToken cancellationToken = default);
  }
}
