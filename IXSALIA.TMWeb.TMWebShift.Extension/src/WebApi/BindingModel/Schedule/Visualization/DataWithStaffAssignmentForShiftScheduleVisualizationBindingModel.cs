/*
 * Response shape for visualizing a shift schedule over a date frame together with the staff
 * assigned to its groups. The group entries hold, date by date, only ids: a daily shift schedule
 * id, and staff entries with an Id and an optional shift schedule id via contract. Daily shift
 * schedules, staff and shift schedules are the kinds of objects this model lists in full alongside
 * them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization
{
    /// <summary>
    /// The visualization data of a shift schedule with the staff assigned to its groups.
    /// </summary>
    [DataContract]
    public class DataWithStaffAssignmentForShiftScheduleVisualizationBindingModel
    {
        [DataMember(Name = nameof(ShiftScheduleId))]
        public long ShiftScheduleId { get; set; }

        /// <summary>
        /// The frame the group entries in ShiftGroups are given for.
        /// </summary>
        [DataMember(Name = nameof(Dates))]
        public GetDateFrameBindingModel Dates { get; set; }

        [DataMember(Name = nameof(DailyShiftSchedules))]
        public IEnumerable<GetDailyShiftScheduleBindingModel> DailyShiftSchedules { get; set; }

        /// <summary>
        /// Minimal staff data, listed once at this level rather than repeated in each date entry.
        /// </summary>
        [DataMember(Name = nameof(Staff))]
        public IEnumerable<MinimumStaffBindingModel> Staff { get; set; }

        /// <summary>
        /// One entry per group, each with a list of dates carrying the schedule id and assigned
        /// staff of that day.
        /// </summary>
        [DataMember(Name = nameof(ShiftGroups))]
        public IEnumerable<ShiftGroupDataWithAssinedStaffBindingModel> ShiftGroups { get; set; }

        /// <summary>
        /// Kept minimal, alongside the contract-based schedule ids in the staff entries.
        /// </summary>
        [DataMember(Name = nameof(ShiftSchedules))]
        public IEnumerable<MinimalShiftScheduleBindingModel> ShiftSchedules { get; set; }
    }
}
