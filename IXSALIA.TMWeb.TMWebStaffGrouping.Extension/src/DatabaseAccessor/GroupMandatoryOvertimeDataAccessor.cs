using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
using IXSALIA.TMWeb.TMWebDatabaseAccessor;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebException.MandatoryOvertime;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model.GroupMandatoryOvertime;
using Itenso.TimePeriod;
using JetBrains.Annotations;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.DatabaseAccessor
{
  /// <summary>
  /// Version of the <see cref="BaseDataAccessor"/> for the <see cref="GroupMandatoryOvertimeEntity"/>.
  /// </summary>
  public class GroupMandatoryOvertimeDataAccessor : BaseDataAccessor, IGroupMandatoryOvertimeDataAccessor
  {
    /// <summary>
    /// Instantiates a new <see cref="GroupMandatoryOvertimeDataAccessor"/>.
    /// </summary>
    /// <param name="entities">DB context to work in</param>
    public GroupMandatoryOvertimeDataAccessor(TMWebEntities entities) : base(entities)
    {
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public GroupMandatoryOvertimeDto CreateMandatoryOvertime(CreateGroupMandatoryOvertimeDto createDto)
    {
      CheckUtils.EnsureNotNull(createDto);

      var newEntity = createDto.ToEntity();
      Entities.GroupMandatoryOvertimes.Add(newEntity);

      Entities.SaveChanges();

      // The new row is read back after SaveChanges because the database has assigned the Id by
      // then. The reload also brings in the staff group, which the DTO needs and the freshly added
      // entity may lack.
      return GetMandatoryOvertime(newEntity.Id);
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public GroupMandatoryOvertimeDto GetMandatoryOvertime(long mandatoryOvertimeId)
    {
      // The entity is loaded without tracking and with its staff group, as GenerateDto needs the
      // group.
      var modifiedGroupMandatoryOvertimeEntity = GetEntity(mandatoryOvertimeId, true, true);
      return GenerateDto(modifiedGroupMandatoryOvertimeEntity);
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Eq3Year year)
    {
      var queryable = GetQueryable(true, true);
      queryable = FilterForYear(queryable, year);

      // ToList runs the query once. GenerateDtos then enumerates the entities twice in memory
      // instead of querying the database twice.
      return GenerateDtos(queryable.ToList());
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Eq3Year year, YearMonth yearMonth)
    {
      var queryable = GetQueryable(true, true);
      queryable = FilterForMonth(queryable, year, yearMonth);

      return GenerateDtos(queryable.ToList());
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(Date date)
    {
      var queryable = GetQueryable(true, true);
      queryable = FilterForDate(queryable, date);

      return GenerateDtos(queryable.ToList());
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Eq3Year year)
    {
      var queryable = GetQueryable(true, true);
      // The group filter and the date filter combine into a single database query. Their order
      // does not change the result.
      queryable = FilterForStaffGroup(queryable, staffGroupId);
      queryable = FilterForYear(queryable, year);

      return GenerateDtos(queryable.ToList());
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Eq3Year year, YearMonth yearMonth)
    {
      var queryable = GetQueryable(true, true);
      queryable = FilterForStaffGroup(queryable, staffGroupId);
      queryable = FilterForMonth(queryable, year, yearMonth);

      return GenerateDtos(queryable.ToList());
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public IEnumerable<GroupMandatoryOvertimeDto> GetMandatoryOvertimes(long staffGroupId, Date date)
    {
      var queryable = GetQueryable(true, true);
      queryable = FilterForStaffGroup(queryable, staffGroupId);
      queryable = FilterForDate(queryable, date);

      return GenerateDtos(queryable.ToList());
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public long GetStaffGroupIdOfMandatoryOvertime(long mandatoryOvertimeId)
    {
      // Only the group id is read, so the entity is loaded without tracking and without its staff
      // group.
      var modifiedGroupMandatoryOvertimeEntity = GetEntity(mandatoryOvertimeId, true, false);
      return modifiedGroupMandatoryOvertimeEntity.StaffGroupId;
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public async Task<IEnumerable<CalculationGroupMandatoryOvertimeDto>> GetCalculationMandatoryOvertimesAsync(IEnumerable<long> staffGroupIds, IDateFrame workingDays, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(staffGroupIds, workingDays);

      var queryable = GetQueryable(true, false);
      // This uses the same inclusive overlap rule as FilterForDates, with an extra restriction to
      // the given staff groups. The Contains call is translated into the SQL query, so an empty id
      // list returns no periods rather than all of them.
      var queryResult = await queryable.Where(entity => staffGroupIds.Contains(entity.StaffGroupId) && entity.FirstWorkingDay <= workingDays.LastDate.DateTime && entity.LastWorkingDay >= workingDays.FirstDate.DateTime).ToListAsync(cancellationToken);
      // The entities are loaded without tracking and without staff groups, because the calculation
      // DTOs are built from the entity alone.
      return queryResult.Select(entity => new CalculationGroupMandatoryOvertimeDto(entity)).ToList();
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public GroupMandatoryOvertimeDto EditMandatoryOvertime(EditGroupMandatoryOvertimeDto editDto)
    {
      CheckUtils.EnsureNotNull(editDto);

      // The entity is tracked so that the property changes below are written by SaveChanges. With
      // no tracking they would be silently dropped.
      var entity = GetEntity(editDto.Id, false, false);

      entity.StaffGroupId = editDto.StaffGroupId;
      // The stored first and last working days are the inclusive ends of the date frame, matching
      // the overlap filters.
      entity.FirstWorkingDay = editDto.WorkingDays.FirstDate.DateTime;
      entity.LastWorkingDay = editDto.WorkingDays.LastDate.DateTime;
      entity.StartTime = editDto.StartTime;
      entity.EndTime = editDto.EndTime;
      entity.Impact = editDto.Impact;
      entity.EvaluateWorkingTimesOnNonWorkingDay = editDto.EvaluateWorkingTimesOnNonWorkingDay;

      Entities.SaveChanges();
      return GenerateDto(entity);
    }

    /// <inheritdoc cref="IGroupMandatoryOvertimeDataAccessor"/>
    public GroupMandatoryOvertimeDto DeleteMandatoryOvertime(long groupMandatoryOvertimeId)
    {
      // Tracking is required here because Remove only works on an entity the context tracks. The
      // staff group is included so that GenerateDto can build the result.
      var entity = GetEntity(groupMandatoryOvertimeId, false, true);

      // The DTO is built before removal so the caller still receives the deleted period's data,
      // including its staff group.
      var dto = GenerateDto(entity);

      Entities.GroupMandatoryOvertimes.Remove(entity);
      Entities.SaveChanges();
      
      return dto;
    }

    /// <summary>
    /// Get the <see cref="GroupMandatoryOvertimeEntity"/> for the given <paramref name="mandatoryOvertimeId"/>
    /// </summary>
    /// <param name="mandatoryOvertimeId">The id of the <see cref="GroupMandatoryOvertimeEntity"/> to get</param>
    /// <param name="asNoTracking">Indicator whether the entity should be tracked or not</param>
    /// <param name="includeStaffGroups">Indicator whether the staff group should be included in the query or not</param>
    /// <returns>The found <see cref="GroupMandatoryOvertimeEntity"/></returns>
    [NotNull]
    private GroupMandatoryOvertimeEntity GetEntity(long mandatoryOvertimeId, bool asNoTracking, bool includeStaffGroups)
    {
      // FirstOrDefault on the unique Id yields at most one row.
      var entity = GetQueryable(asNoTracking, includeStaffGroups).FirstOrDefault(groupMandatoryOvertimeEntity => groupMandatoryOvertimeEntity.Id == mandatoryOvertimeId);

      if (entity == null)
      {
        // A missing id raises a not-found exception instead of returning null. Every caller may
        // therefore use the result directly.
        throw new GroupMandatoryOvertimeNotFoundException(mandatoryOvertimeId);
      }

      return entity;
    }

    /// <summary>
    /// Gets the <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances
    /// </summary>
    /// <param name="asNoTracking">Flag indicating whether the <see cref="GroupMandatoryOvertimeEntity"/> are loaded without tracking or not</param>
    /// <param name="includeStaffGroups">Indicator whether the staff group should be included in the query or not</param>
    /// <returns>The <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances</returns>
    [NotNull]
    private IQueryable<GroupMandatoryOvertimeEntity> GetQueryable(bool asNoTracking = true, bool includeStaffGroups = false)
    {
      var queryable = Entities.GroupMandatoryOvertimes.AsQueryable();

      // Read-only paths skip change tracking. Entities from such a query cannot be edited or
      // removed through the context.
      if (asNoTracking)
      {
        queryable = queryable.AsNoTracking();
      }

      if (includeStaffGroups)
      {
        // The staff group is eager loaded so the DTO conversion can read it after the query has
        // run.
        queryable = queryable.Include(entity => entity.StaffGroup);
      }
      return queryable;
    }

    /// <summary>
    /// Filters the <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances to get all group overtimes for a given <paramref name="staffGroupId"/>
    /// </summary>
    /// <param name="queryable">The <see cref="GroupMandatoryOvertimeEntity"/> instances to filter</param>
    /// <param name="staffGroupId">The id of the staff group to filter for</param>
    /// <returns>The filtered <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances</returns>
    [NotNull]
    private IQueryable<GroupMandatoryOvertimeEntity> FilterForStaffGroup([NotNull] IQueryable<GroupMandatoryOvertimeEntity> queryable, long staffGroupId)
    {
      CheckUtils.EnsureNotNull(queryable);
      return queryable.Where(entity => entity.StaffGroupId == staffGroupId);
    }


    /// <summary>
    /// Filters the <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances to get all group overtimes for a given <paramref name="year"/>
    /// </summary>
    /// <param name="queryable">The <see cref="GroupMandatoryOvertimeEntity"/> instances to filter</param>
    /// <param name="year">The year to filter for</param>
    /// <returns>The filtered <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances</returns>
    [NotNull]
    private IQueryable<GroupMandatoryOvertimeEntity> FilterForYear([NotNull] IQueryable<GroupMandatoryOvertimeEntity> queryable, Eq3Year year)
    {
      CheckUtils.EnsureNotNull(queryable);
      return FilterForDates(queryable, year.ToDateFrame());
    }

    /// <summary>
    /// Filters the <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances to get all group overtimes for a given <paramref name="year"/> and <paramref name="yearMonth"/>
    /// </summary>
    /// <param name="queryable">The <see cref="GroupMandatoryOvertimeEntity"/> instances to filter</param>
    /// <param name="year">The year to filter for</param>
    /// <param name="yearMonth">The year month to filter for</param>
    /// <returns>The filtered <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances</returns>
    [NotNull]
    private IQueryable<GroupMandatoryOvertimeEntity> FilterForMonth([NotNull] IQueryable<GroupMandatoryOvertimeEntity> queryable, Eq3Year year, YearMonth yearMonth)
    {
      CheckUtils.EnsureNotNull(queryable);
      // The year comes from year.Value and the month number from casting yearMonth to int. The
      // frame always starts on day 1 of that month.
      var startDayOfMonth = new Date(year.Value, (int) yearMonth, 1);
      var dateTime = startDayOfMonth.DateTime;
      // The last day of the month is the first day of the next month minus one day. For March this
      // gives 1 April back to 31 March, and for February of a leap year it gives 1 March back to
      // 29 February, so month lengths need no table.
      var lastDayOfMonth = ItensoDateUtils.ToItensoDate(dateTime.AddMonths(1)).ReduceDay();
      return FilterForDates(queryable, new DateFrame(startDayOfMonth, lastDayOfMonth));
    }

    /// <summary>
    /// Filters the <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances to get all group overtimes for a given <paramref name="date"/>
    /// </summary>
    /// <param name="queryable">The <see cref="GroupMandatoryOvertimeEntity"/> instances to filter</param>
    /// <param name="date">The date to filter for</param>
    /// <returns>The filtered <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances</returns>
    [NotNull]
    private IQueryable<GroupMandatoryOvertimeEntity> FilterForDate([NotNull] IQueryable<GroupMandatoryOvertimeEntity> queryable, Date date)
    {
      CheckUtils.EnsureNotNull(queryable);
      return FilterForDates(queryable, date.ToDateFrame());
    }

    /// <summary>
    /// Filters the <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances to get all group overtimes overlapping the given <paramref name="dates"/>
    /// </summary>
    /// <param name="queryable">The <see cref="GroupMandatoryOvertimeEntity"/> instances to filter</param>
    /// <param name="dates">The date frame to filter for</param>
    /// <returns>The filtered <see cref="IQueryable{T}"/> of <see cref="GroupMandatoryOvertimeEntity"/> instances</returns>
    [NotNull]
    private IQueryable<GroupMandatoryOvertimeEntity> FilterForDates([NotNull] IQueryable<GroupMandatoryOvertimeEntity> queryable, IDateFrame dates)
    {
      CheckUtils.EnsureNotNull(queryable, dates);
      // A period matches when it overlaps the frame: it starts on or before the frame's last day
      // and ends on or after its first day. Both ends are inclusive. For example, a period from 28
      // March to 3 April matches both the March and April frames.
      return queryable.Where(entity => entity.FirstWorkingDay <= dates.LastDate.DateTime && entity.LastWorkingDay >= dates.FirstDate.DateTime);
    }


    /// <summary>
    /// Generates the <see cref="GroupMandatoryOvertimeDto"/> instances for the given <paramref name="entities"/>
    /// </summary>
    /// <param name="entities">The entities to generate the dtos for</param>
    /// <returns>The generated <see cref="GroupMandatoryOvertimeDto"/> instances</returns>
    [NotNull, ItemNotNull]
    private IEnumerable<GroupMandatoryOvertimeDto> GenerateDtos([NotNull] IEnumerable<GroupMandatoryOvertimeEntity> entities)
    {
      CheckUtils.EnsureNotNull(entities);
      // Every staff group is converted once, even when several periods share it. This relies on
      // StaffGroup being loaded on each entity, so callers must query with includeStaffGroups set
      // to true.
      var staffGroupDtos = entities
        .Select(groupMandatoryOvertimeEntity => groupMandatoryOvertimeEntity.StaffGroup)
        .Distinct(staffGroupEntity => staffGroupEntity.Id)
        .Select(staffGroupEntity => staffGroupEntity.ToMinimumStaffGroupDto())
        .ToList();
      // Each DTO looks up its group by StaffGroupId. First throws if the group was not among the
      // converted ones, so every entity needs its StaffGroup present.
      return entities.Select(entity => new GroupMandatoryOvertimeDto(entity, staffGroupDtos.First(dto => dto.StaffGroupId == entity.StaffGroupId))).ToList();
    }

    /// <summary>
    /// Generates a <see cref="GroupMandatoryOvertimeDto"/> for the given <paramref name="entity"/>
    /// </summary>
    /// <param name="entity">The entity to build the dto for</param>
    /// <returns>The generated <see cref="GroupMandatoryOvertimeDto"/></returns>
    [NotNull]
    private GroupMandatoryOvertimeDto GenerateDto([NotNull] GroupMandatoryOvertimeEntity entity)
    {
      // The entity is wrapped in a one-item sequence to reuse the list conversion. Single holds
      // because exactly one DTO comes back.
      return GenerateDtos(entity.ToEnumerable()).Single();
    }
  }
}
