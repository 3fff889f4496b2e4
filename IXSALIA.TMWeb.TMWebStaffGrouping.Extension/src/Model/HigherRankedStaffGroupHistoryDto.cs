/*
 * Holds the dated history of a staff group's assignments to higher-ranked groups and answers which
 * one applies on a day or over an interval. Each assignment counts from its start date until a
 * later assignment starts. ParseFromEntity gives every entry an open end, and both queries look
 * only at FirstDate. Neither query needs the list sorted, as each scans it for the latest
 * qualifying start.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
    using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;
    using Itenso.TimePeriod;

    public class HigherRankedStaffGroupHistoryDto
    {
        public IList<StaffGroupAssignmentDto> HigherRankedStaffGroupAssignments { get; set; }

        /// <summary>
        /// Returns the StaffGroupId of the assignment with the latest start on or before date, or
        /// null if the list is empty or every assignment starts later. Example: with starts 1 Jan,
        /// 1 Mar and 1 Jun and date 15 Apr, FirstOrDefault takes 1 Jan, the loop moves on to 1 Mar,
        /// and that assignment's group id is returned. Among equal starts the earliest in the list
        /// wins, because the comparison is strict.
        /// </summary>
        public long? GetHigherRankedStaffGroup(Date date)
        {
            if (this.HigherRankedStaffGroupAssignments != null && this.HigherRankedStaffGroupAssignments.Any())
            {
                StaffGroupAssignmentDto assignmentWithDateClosestToRequestedDate = this.
                        HigherRankedStaffGroupAssignments.
                        FirstOrDefault(a => a.DateFrame.FirstDate <= date);

                if (assignmentWithDateClosestToRequestedDate != null)
                {
                    foreach (var higherRankedStaffGroupAssignment
                        in this.HigherRankedStaffGroupAssignments)
                    {
                        if (higherRankedStaffGroupAssignment.DateFrame.FirstDate <= date &&
                            higherRankedStaffGroupAssignment.DateFrame.FirstDate >
                            assignmentWithDateClosestToRequestedDate.DateFrame.FirstDate)
                        {
                            assignmentWithDateClosestToRequestedDate = higherRankedStaffGroupAssignment;
                        }
                    }

                    return assignmentWithDateClosestToRequestedDate.StaffGroupId;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the assignments in force at some point of the interval and never returns null.
        /// Example: with starts 1 Jan, 1 Mar and 1 Jun and the interval 15 Feb to 10 Jun, all three
        /// start by the end. 1 Mar and 1 Jun start inside the interval and are added in list order,
        /// and 1 Jan, which is in force on 15 Feb, is appended after them.
        /// </summary>
        public IList<StaffGroupAssignmentDto> GetHigherRankedStaffGroups(ITimeFrame interval)
        {
            var returnedAssignments = new List<StaffGroupAssignmentDto>();

            if (this.HigherRankedStaffGroupAssignments != null && this.HigherRankedStaffGroupAssignments.Any())
            {
                // Only the date part of the interval end counts, so an assignment starting on the
                // end day is kept.
                var assignmentsLowerOrEqualThanEnd = this.HigherRankedStaffGroupAssignments.Where(a => a.DateFrame.FirstDate <= ((interval.End).Date).ToItensoDate()).ToList();

                if (assignmentsLowerOrEqualThanEnd.Any())
                {
                    foreach (var higherRankedStaffGroupAssignment in assignmentsLowerOrEqualThanEnd)
                    {
                        if (higherRankedStaffGroupAssignment.DateFrame.FirstDate >= interval.Start.ToItensoDate())
                        {
                            returnedAssignments.Add(higherRankedStaffGroupAssignment);
                        }
                    }

                    // The assignment in force at the start is searched among all assignments, and
                    // the latest start on or before the interval start replaces it in the loop below.
                    var assignmentWithClosestDateToStart = this.HigherRankedStaffGroupAssignments.FirstOrDefault(a => a.DateFrame.FirstDate <= (interval.Start.Date).ToItensoDate());

                    if (assignmentWithClosestDateToStart != null)
                    {
                        foreach (var assignment in assignmentsLowerOrEqualThanEnd)
                        {
                            if (assignment.DateFrame.FirstDate > assignmentWithClosestDateToStart.DateFrame.FirstDate &&
                                assignment.DateFrame.FirstDate <= interval.Start.ToItensoDate())
                            {
                                assignmentWithClosestDateToStart = assignment;
                            }
                        }

                        // This is added after the assignments inside the interval, so it is last
                        // in the result rather than in date order; one starting on the interval
                        // start is already among them.
                        if (assignmentWithClosestDateToStart.DateFrame.FirstDate < interval.Start.ToItensoDate())
                        {
                            returnedAssignments.Add(assignmentWithClosestDateToStart);
                        }
                    }
                }
            }

            return returnedAssignments;
        }

        /// <summary>
        /// The list starts empty so ParseFromEntity and both queries can use it at once.
        /// </summary>
        public HigherRankedStaffGroupHistoryDto()
        {
            this.HigherRankedStaffGroupAssignments = new List<StaffGroupAssignmentDto>();
        }

        /// <summary>
        /// Returns null for a null list. Otherwise each entity becomes an assignment from its start
        /// to DateTime.MaxValue, kept in input order.
        /// </summary>
        public static HigherRankedStaffGroupHistoryDto ParseFromEntity(IList<HigherRankedStaffGroupAssignment> assignments)
        {
            if (assignments == null)
            {
                return null;
            }

            var dto = new HigherRankedStaffGroupHistoryDto();

            foreach (var assignment in assignments)
            {
                dto.HigherRankedStaffGroupAssignments.Add(
                    new StaffGroupAssignmentDto(new Date(assignment.Start), new Date(DateTime.MaxValue))
                        {
                            Id = assignment.Id,
                            StaffGroupId = assignment.StaffGroupId
                        });
            }

            return dto;
        }
    }
}
