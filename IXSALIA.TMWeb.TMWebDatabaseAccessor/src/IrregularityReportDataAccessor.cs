/*
 * Keeps two kinds of hide state for an irregularity report: date ranges in which a staff member's
 * irregularities of one type are hidden, and a list of staff hidden from the report entirely.
 * Changing visibility loads every hidden range for the staff member and type and cuts the
 * requested working days out of each range that overlaps them. Each such range is replaced by its
 * leftover pieces, and when hiding, one new range covering exactly those days is added. Range
 * reads filter by date in memory after loading. Each mutating method commits its own changes with
 * one SaveChangesAsync call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.IrregularityReport;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Type;
using IXSALIA.TMWeb.TMWebModel.Irregularity.Visibility;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
  public class IrregularityReportDataAccessor : BaseDataAccessor, IIrregularityReportDataAccessor, IDisposable
  {
    public IrregularityReportDataAccessor(TMWebEntities entities)
      : base(entities) { }

    /// <inheritdoc />
    public async Task SetVisibilityOfIrregularitiesAsync(IDateFrame workingDays, long staffId, IrregularityType irregularityType, bool isVisible, string reason = "", CancellationToken cancellationToken = default)
    {
      // Only staff and type are filtered in the query; the overlap test below needs ToDateFrame on
      // loaded entities, so all ranges of that staff member and type are loaded first.
      var hiddenIrregularities = await Entities.HiddenIrregularitiesForIrregularityReport
                                               .Where(x => x.StaffId == staffId && x.Type == irregularityType).ToListAsync(cancellationToken);
      var overlappingIrregularities = hiddenIrregularities.Where(x => workingDays.OverlapsWith(x.ToDateFrame())).ToList();

      // Calculate reduced irregularities
      var subtractor = new TimeFrameSubtractor();
      var addList = new List<HiddenIrregularitiesForIrregularityReport>();
      var removeList = new List<HiddenIrregularitiesForIrregularityReport>();
      foreach (var hiddenIrregularity in overlappingIrregularities)
      {
        var hiddenDateFrame = hiddenIrregularity.ToDateFrame();
        // A range that passed the overlap filter normally intersects, but a null intersection is
        // skipped so that range is left untouched rather than removed.
        var overLap = hiddenDateFrame.GetIntersection(workingDays);
        if (overLap == null)
        {
          continue;
        }

        // Subtracting the overlap from the hidden range yields the parts of the range outside the
        // requested days; a range fully inside them yields no pieces, and one straddling them can
        // yield a piece on each side.
        foreach (var result in subtractor.SubtractTimeFrames(hiddenDateFrame.ToTimeFrame().ToEnumerable(), overLap.ToTimeFrame().ToEnumerable(), true))
        {
          // Each leftover piece becomes a new row that keeps the reason of the range it was cut
          // from.
          addList.Add(new HiddenIrregularitiesForIrregularityReport
          {
            StaffId = staffId,
            Type = irregularityType,
            FirstWorkingDay = result.Start.Date,
            LastWorkingDay = result.End.Date,
            Reason = hiddenIrregularity.Reason
          });
        }

        // The original row is always removed once it overlaps, so a range fully covered by the
        // requested days simply disappears.
        removeList.Add(hiddenIrregularity);
      }

      // Store reduced irregularities
      Entities.HiddenIrregularitiesForIrregularityReport.AddRange(addList);
      // The additions and removals are only staged here and are committed together with the
      // optional new row by the single save below.
      Entities.HiddenIrregularitiesForIrregularityReport.RemoveRange(removeList);

      // Insert current state
      if (!isVisible)
      {
        // Hiding stores the whole requested frame as one row; showing adds nothing, so the days
        // cut out above become visible.
        Entities.HiddenIrregularitiesForIrregularityReport.Add(new HiddenIrregularitiesForIrregularityReport
        {
          StaffId = staffId,
          Type = irregularityType,
          FirstWorkingDay = workingDays.FirstDate.DateTime,
          LastWorkingDay = workingDays.LastDate.DateTime,
          Reason = reason
        });
      }

      await Entities.SaveChangesAsync(cancellationToken);
    }

    /// <inheritdoc />
    public async Task<IEnumerable<HiddenIrregularitiesForIrregularityReportDto>> GetHiddenEntriesForIrregularityReportAsync(IDateFrame workingDays, IEnumerable<long> staffIds, CancellationToken cancellationToken = default)
    {
      // Contains on the staff ids becomes an IN filter; dates are not filtered in the query, so
      // every hidden range of those staff members is loaded and then filtered by overlap in
      // memory.
      var irregularities = await Entities.HiddenIrregularitiesForIrregularityReport
                                         .AsNoTracking()
                                         .Where(x => staffIds.Contains(x.StaffId))
                                         .ToListAsync(cancellationToken);
      return irregularities
             .Where(x => workingDays.OverlapsWith(x.ToDateFrame()))
             .Select(x => x.ToDto())
             .ToList();
    }

    /// <inheritdoc />
    public async Task<IEnumerable<long>> GetIdsOfHiddenStaffAsync(CancellationToken cancellationToken = default)
    {
      return await Entities.HiddenStaffInIrregularityReport.AsNoTracking().Select(x => x.HiddenStaffId).ToListAsync(cancellationToken);
    }

    /// <inheritdoc />
    public async Task ShowStaffAsync(long staffId, CancellationToken cancellationToken = default)
    {
      // Remove staff from hide-list
      var entries = await Entities.HiddenStaffInIrregularityReport.Where(x => x.HiddenStaffId == staffId).ToListAsync(cancellationToken);
      // All rows for the staff member are removed, so duplicates would also be cleared; with no
      // rows, the save does nothing.
      Entities.HiddenStaffInIrregularityReport.RemoveRange(entries);

      // Save changes
      await Entities.SaveChangesAsync(cancellationToken);
    }


    /// <inheritdoc />
    public async Task HideStaffAsync(long staffId, CancellationToken cancellationToken = default)
    {
      // Do not add staff multiple times
      if (await Entities.HiddenStaffInIrregularityReport.AnyAsync(x => x.HiddenStaffId == staffId, cancellationToken))
      {
        // A staff member who is already hidden returns without saving, which keeps at most one row
        // per staff id through this method.
        return;
      }

      // Add staff to hide-list
      Entities.HiddenStaffInIrregularityReport.Add(new HiddenStaffInIrregularityReport { HiddenStaffId = staffId });

      // Save changes
      await Entities.SaveChangesAsync(cancellationToken);
    }
  }
}
