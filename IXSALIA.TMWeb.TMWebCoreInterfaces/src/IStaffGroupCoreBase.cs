#nullable enable

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.TMWeb.TMWebModel.Staff;
    using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using TMWebModel.Calculation.Month;

    /// <summary>
    /// Represents a component which is used to access administration functions about staff group relevant data.
    ///</summary>
    public interface IStaffGroupCoreBase
    {
        /// <summary>
        /// Retrieves all assigned <see cref="StaffDto">staff</see> of the given <see cref="StaffGroupDto"/> asynchronously.
        ///</summary>
        /// <param name="staffGroupId">ID of <see cref="StaffGroupDto"/> to retrieve assigned <see cref="StaffDto"/> of.</param>
        /// <param name="date">The decisive <see cref="Itenso.TimePeriod.Date"/> for the assignments.</param>
        /// <param name="staffActivity">Specifies if active (by which activity is meant) or inactive <see cref="StaffDto">staff</see> should 
        /// be retrieved. The value <see langword="null" /> will cause that the value of the property <see cref="StaffDto.IsActive"/> is 
        /// completely ignored.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IList<StaffDto>> GetAssignedStaffOfStaffGroupAsync(
            long staffGroupId,
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all assigned <see cref="StaffDto">staff</see> of all given <see cref="StaffGroupDto">staff groups</see> asynchronously.
        ///</summary>
        /// <param name="staffGroupIds">IDs of <see cref="StaffGroupDto">staff groups</see> to retrieve assigned <see cref="StaffDto"/> of.</param>
        /// <param name="date">The decisive <see cref="Itenso.TimePeriod.Date"/> for the assignments.</param>
        /// <param name="staffActivity">Specifies if active (by which activity is meant) or inactive <see cref="StaffDto">staff</see> should 
        /// be retrieved. The value <see langword="null" /> will cause that the value of the property <see cref="StaffDto.IsActive"/> is 
        /// completely ignored.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<StaffDto>> GetAssignedStaffOfStaffGroupsAsync(
            IEnumerable<long> staffGroupIds,
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true,
            CancellationToken cancellationToken = default);


        /// <summary>
        /// Retrieves the IDs of all assigned <see cref="StaffDto">staff</see> of the given <see cref="StaffGroupDto"/> asynchronously.
        ///</summary>
        /// <param name="staffGroupId">ID of <see cref="StaffGroupDto"/> to retrieve IDs of assigned <see cref="StaffDto">staff</see> of.</param>
        /// <param name="date">The decisive <see cref="Itenso.TimePeriod.Date"/> for the assignments.</param>
        /// <param name="staffActivity">Specifies if active (by which activity is meant) or inactive <see cref="StaffDto">staff</see> should 
        /// be retrieved. The value <see langword="null" /> will cause that the value of the property <see cref="StaffDto.IsActive"/> is 
        /// completely ignored.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IList<long>> GetIdsOfAssignedStaffOfStaffGroupAsync(
            long staffGroupId,
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the IDs of all assigned <see cref="StaffDto">staff</see> of the given <see cref="StaffGroupDto">staff groups</see>
        /// asynchronously.
        ///</summary>
        /// <param name="staffGroupIds">IDs of <see cref="StaffGroupDto">staff groups</see> to retrieve IDs of assigned 
        /// <see cref="StaffDto">staff</see> of.</param>
        /// <param name="date">The decisive <see cref="Itenso.TimePeriod.Date"/> for the assignments.</param>
        /// <param name="staffActivity">Specifies if active (by which activity is meant) or inactive <see cref="StaffDto">staff</see> should 
        /// be retrieved. The value <see langword="null" /> will cause that the value of the property <see cref="StaffDto.IsActive"/> is 
        /// completely ignored.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<long>> GetIdsOfAssignedStaffOfStaffGroupsAsync(
            IEnumerable<long> staffGroupIds,
            Itenso.TimePeriod.Date date,
            bool? staffActivity = true,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all working days of all staff of the specified staff group within the specified <see cref="IDateFrame"/>.
        ///</summary>
        /// <param name="staffGroupId">ID of the staff group, whose associated staff working days are to be loaded.</param>
        /// <param name="rangeOfWorkingDays">The <see cref="IDateFrame"/> in which <see cref="StaffAssignmentDto"/> are to be loaded.</param>
        IList<StaffAssignmentDto> GetAllStaffAssignmentsOfStaffGroupForWorkingDays(
            long staffGroupId,
            IDateFrame rangeOfWorkingDays);

        /// <summary>
        /// Retrieves all previous and upcoming <see cref="IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup">staff groups</see> of the 
        /// <see cref="StaffDto">staff</see> with the given ID in relation to the given <see cref="Itenso.TimePeriod.Date"/> 
        /// asynchronously.
        ///</summary>
        /// <param name="staffId">Staff ID to retrieve all assigned staff groups for.</param>
        /// <param name="date">Date to determine whether <see cref="StaffGroupDto">staff group</see> is previous or upcoming.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IList<MinimumStaffGroupDto>> GetAllAssignedStaffGroupsOfStaffWithMinimumDetailsAsync(
            long staffId,
            Itenso.TimePeriod.Date date,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the ID of the actually assigned <see cref="StaffDto"/> of the <see cref="StaffGroupDto"/> with the given ID.
        ///</summary>
        /// <param name="staffGroupAssignmentId">ID of assignment of <see cref="StaffDto"/> in a <see cref="StaffGroupDto"/> to get.</param>
        long GetStaffId(
            long staffGroupAssignmentId);

        /// <summary>
        /// Retrieves the name of the <see cref="StaffGroupDto"/> with the given ID.
        ///</summary>
        /// <param name="staffGroupId">ID of <see cref="StaffGroupDto"/> to retrieve name of.</param>
        string GetNameOfStaffGroup(
            long staffGroupId);

        /// <summary>
        /// Retrieves all existing <see cref="MinimumStaffGroupDto"/> objects.
        ///</summary>
        IEnumerable<MinimumStaffGroupDto> GetMinimumStaffGroups();

        /// <summary>
        /// Checks if at least one <see cref="StaffGroupDto"/> is existing.
        ///</summary>
        bool AreAnyStaffGroupsExisting();

        /// <summary>
        /// Checks if at least one <see cref="StaffGroupTypeDto"/> is existing.
        ///</summary>
        bool AreAnyStaffGroupTypesExisting();
    }
}
