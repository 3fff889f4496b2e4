/*
 * Keeps one staff member's shift group assignments within one shift schedule as a timeline. Each
 * key is the day an assignment starts, and each value is the assigned group id, where null is
 * allowed. An assignment lasts until the next later start, and the last one has no end. The
 * constructor builds its own dictionary, so later changes to the caller's dictionary do not reach
 * it; every query reads that copy.
 */
using IXSALIA.Library.Utils.Common;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

using Itenso.TimePeriod;

using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment
{
	public class ShiftGroupAssignmentsForStaffAndShiftSchedule
	{
		public ShiftGroupAssignmentsForStaffAndShiftSchedule(long staffId, long shiftScheduleId, IDictionary<Date, long?> shiftGroupAssignments)
		{
			CheckUtils.EnsureNotNull(shiftGroupAssignments);

			StaffId = staffId;
			ShiftScheduleId = shiftScheduleId;

			// Cloning the dictionary and ordering it descending after assignment date
			this.shiftGroupAssignments = new Dictionary<Date, long?>(
				 shiftGroupAssignments.OrderByDescending(kvp => kvp.Key)
										.ToDictionary(kvp => kvp.Key, kvp => kvp.Value)
			);
		}

		public long StaffId { get; private set; }

		public long ShiftScheduleId { get; private set; }

		public bool IsAnyAssignmentAvailable => shiftGroupAssignments.Any();

		/// <summary>
		/// If no start falls on or before the date, FirstOrDefault gives a default pair with a null
		/// value. Example: starts on day 1 with group 7 and on day 20 with no group. Day 5 gives 7,
		/// day 25 gives null, and day 0 gives null.
		/// </summary>
		public long? GetIdOfAssignedShiftGroup(Date date)
		{
			// As the dictionary has been sorted descending in the contructor the first valid keyValuePair returns the assigned ID  
			var keyValuePair = shiftGroupAssignments.FirstOrDefault(kvp => kvp.Key <= date);
			return keyValuePair.Value;
		}

		/// <summary>
		/// Null values never match a provided id, so assignments to no group do not count. Empty
		/// input gives false.
		/// </summary>
		public bool IsAnyProvidedShiftGroupAssignedAnytime(IEnumerable<long> shiftGroupIds)
		{
			CheckUtils.EnsureNotNull(shiftGroupIds);

			// Returns if any assignment with a providedShiftGroupId available
			return shiftGroupAssignments.Join(shiftGroupIds,
													kvp => kvp.Value,
													shiftGroupId => (long?)shiftGroupId,
													(kvp, shiftGroupId) => shiftGroupId).Any();
		}

		/// <summary>
		/// Yields, in ascending order, each day inside maximalDates that is covered by an
		/// assignment to one of the given groups. Only starts inside the frame are considered.
		/// Example: frame days 1–10, with starts day 3→5, day 6→8 and day 8→5, and groups {5}. This
		/// yields 3, 4, 5, 8, 9 and 10.
		/// </summary>
		public IEnumerable<Date> GetDatesWithAnyAssignedProvidedShiftGroups(IEnumerable<long> shiftGroupIds, IDateFrame maximalDates)
		{
			CheckUtils.EnsureNotNull(shiftGroupIds, maximalDates);

			var applicableShiftGroupAssignments = shiftGroupAssignments.Where(assignmentAsKvp => maximalDates.Contains(assignmentAsKvp.Key))
															.OrderBy(assignmentAsKvp => assignmentAsKvp.Key)
															.ToList();

			// An empty list ends the iterator at once, yielding nothing.
			if (applicableShiftGroupAssignments.Empty())
			{
				yield break;
			}

			for (var index = 0; index < applicableShiftGroupAssignments.Count; ++index)
			{
				var assignment = applicableShiftGroupAssignments[index];

				// Assignments to other groups, or to no group, yield no days but still end the
				// previous assignment.
				var isCorrectShiftGroupAssignment = assignment.Value != null && shiftGroupIds.Contains((long)assignment.Value);
				if (!isCorrectShiftGroupAssignment)
					continue;

				Date assignmentDate = assignment.Key;
				// The last assignment has no end, so every day from its start to the end of the frame is yielded.
				if (index == applicableShiftGroupAssignments.Count - 1)
				{
					// The start lies inside the frame, so at least one day is yielded before
					// leaving it.
					for (Date currentPotentialDate = assignmentDate; maximalDates.Contains(currentPotentialDate); currentPotentialDate = currentPotentialDate.AddDay())
						yield return currentPotentialDate;

					continue;
				}

				var nextAssignment = applicableShiftGroupAssignments[index + 1];
				Date nextAssignmentDate = nextAssignment.Key;
				for (Date currentPotentialDate = assignmentDate; currentPotentialDate < nextAssignmentDate; currentPotentialDate = currentPotentialDate.AddDay())
				{
					// A day outside the frame ends the whole sequence, not just this assignment.
					if (maximalDates.Contains(currentPotentialDate))
						yield return currentPotentialDate;
					else
						yield break;
				}
			}
		}

		public Date? GetStartOfFirstAssignment()
		{
			if (shiftGroupAssignments.Empty())
			{
				return null;
			}

			// Keys are start days, so Min gives the earliest start whatever the dictionary's
			// order.
			return shiftGroupAssignments.Keys.Min();
		}

		public Date? GetStartOfLastAssignment()
		{
			if (shiftGroupAssignments.Empty())
			{
				return null;
			}

			return shiftGroupAssignments.Keys.Max();
		}

		/// <summary>
		/// Assigned only in the constructor.
		/// </summary>
		private readonly IDictionary<Date, long?> shiftGroupAssignments;
	}
}
