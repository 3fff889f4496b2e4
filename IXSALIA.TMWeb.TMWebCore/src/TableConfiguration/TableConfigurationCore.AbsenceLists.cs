/*
 * Builds the default column layout and sort setting for two tables, the absence cause list and the
 * absence list, as TableViewConfigurationDto values. Each builder names its TableType once and
 * asks IsTableTypeSortable whether that table can be sorted. It then turns every column key into a
 * description by awaiting GetTableInformationDescriptionAsync one key at a time, passing the
 * caller's cancellation token through. The results go into a fixed, ordered list of column entries
 * with explicit positions and visibility flags. Neither builder reads or writes fields, so every
 * call rebuilds the whole configuration from freshly resolved descriptions.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TableConfiguration;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebCore.TableConfiguration;

public partial class TableConfigurationCore : ITableConfigurationCore
{
    #region Private Member-Functions

    /// <summary>
    /// Produces the default view for the absence cause list: eleven columns at positions 0 to 10,
    /// sorted descending by the abbreviation column. The awaits inside the object initializer run
    /// in source order. The sort description is resolved first, then the eleven column
    /// descriptions, each only after the previous one completes, which makes twelve sequential
    /// calls. If any call throws or is cancelled, the exception surfaces through the returned task
    /// and no partial configuration is returned.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAbsenceCauseListAsync(CancellationToken cancellationToken = default)
    {
        // Held as a constant so that the Table property and the sortability check always refer to
        // the same table type; changing it here changes both together.
        const TableType table = TableType.AbsenceCauseList;

        // Sortable is taken from IsTableTypeSortable, while the sort column and direction are
        // filled in regardless of its answer. The sort column uses the abbreviation key, the same
        // key as position 0, but its description is fetched by its own call instead of being
        // reused from the column entry.
        var result = new TableViewConfigurationDto
        {
            Table = table,
            SortStatus = new TableSortStatusDto
            {
                Sortable = IsTableTypeSortable(table),
                Descending = true,
                SortedTableInformation = await GetTableInformationDescriptionAsync(
                    new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAbbreviation),
                    cancellationToken),
            },
            InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Positions run without gaps from 0 to 10 in list order, so the list index and
                    // Position agree for every entry, and inserting a column in the middle means
                    // renumbering everything after it. Only positions 0, 1, 2 and 10 are visible.
                    // That means four of the eleven columns show by default: abbreviation,
                    // description, email and font accent color. The id, both statuses, the default
                    // flag, the special work time flag, the sort order and the background accent
                    // color start hidden.
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAbbreviation),
                            cancellationToken),
                    Position = 0,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminDescription),
                            cancellationToken),
                    Position = 1,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminEMail),
                            cancellationToken),
                    Position = 2,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseId),
                            cancellationToken),
                    Position = 3,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAccountedStatus),
                            cancellationToken),
                    Position = 4,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAbsenceStatus),
                            cancellationToken),
                    Position = 5,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminIsDefaultAbsenceCause),
                            cancellationToken),
                    Position = 6,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminWorkTimeIsSpecial),
                            cancellationToken),
                    Position = 7,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminSortOrder),
                            cancellationToken),
                    Position = 8,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminAccentColorBackground),
                            cancellationToken),
                    Position = 9,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceCauseAdminAccentColorFont),
                            cancellationToken),
                    Position = 10,
                    Visible = true,
                },
            },
        };

        // Returns the newly built DTO; nothing here caches it, so each call yields a separate
        // instance.
        return result;
    }

    /// <summary>
    /// Produces the default view for the absence list: ten columns at positions 0 to 9, sorted
    /// ascending by staff number. As in the cause list builder, the sort description and the ten
    /// column descriptions are resolved one after another in source order, eleven awaited calls in
    /// all. An exception or cancellation from any of them faults the returned task.
    /// </summary>
    private async Task<TableViewConfigurationDto> GetDefaultTableViewConfigurationForAbsenceListAsync(CancellationToken cancellationToken = default)
    {
        // The same constant pattern as in the cause list builder keeps Table and the sortability
        // check aligned on the absence list type.
        const TableType table = TableType.AbsenceList;
            
        // Descending is false here, unlike the cause list default, so the initial order is
        // ascending. The sort column is staff number, which is also the column at position 0, and
        // again it is resolved through a separate call.
        var result = new TableViewConfigurationDto
        {
            Table = table,
            SortStatus = new TableSortStatusDto
            {
                Sortable = IsTableTypeSortable(table),
                Descending = false,
                SortedTableInformation = await GetTableInformationDescriptionAsync(
                    new TableInformationDefinitionDto(TableInformationKey.AbsenceStaffNumber),
                    cancellationToken),
            },
            InformationConfiguration = new List<TableInformationConfigurationDto>
            {
                new TableInformationConfigurationDto
                {
                    // Visibility splits the list into two blocks: positions 0 to 6 are shown and 7
                    // to 9 are hidden. Seven of the ten columns appear by default: staff number,
                    // staff, date, time, abbreviation, description and accounted status. Absence
                    // status, last editing date and last editing user start hidden. Position
                    // equals the list index for every entry, so inserting a column requires
                    // renumbering the ones after it.
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceStaffNumber),
                            cancellationToken),
                    Position = 0,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceStaff),
                            cancellationToken),
                    Position = 1,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminDate),
                            cancellationToken),
                    Position = 2,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminTime),
                            cancellationToken),
                    Position = 3,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminAbbreviation),
                            cancellationToken),
                    Position = 4,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminDescription),
                            cancellationToken),
                    Position = 5,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminAccountedStatus),
                            cancellationToken),
                    Position = 6,
                    Visible = true,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminAbsenceStatus),
                            cancellationToken),
                    Position = 7,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminLastEditingDate),
                            cancellationToken),
                    Position = 8,
                    Visible = false,
                },
                new TableInformationConfigurationDto
                {
                    InformationDescription =
                        await GetTableInformationDescriptionAsync(
                            new TableInformationDefinitionDto(TableInformationKey.AbsenceAdminLastEditingUser),
                            cancellationToken),
                    Position = 9,
                    Visible = false,
                },
            },
        };

        // The returned object is built on this call and holds only descriptions resolved during
        // it.
        return result;
    }

    #endregion
}
