/*
 * Pushes current staff leave information to every client of the Plus6 SignalR sync hub when group
 * absences or staff assignments to groups change. Each OnNext hands its batch to
 * DefaultTaskScheduler and returns, and the background work resolves its services from a resolver
 * created for that batch. For group absences the staff of each affected group over the absence
 * span are collected; for assignment changes the staff come from the events themselves. For each
 * staff member, one message per year is sent up to the current year, with leave information
 * holding only staff id and year when loading it fails.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Hubs
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	using Microsoft.AspNet.SignalR;

	using IXSALIA.TMWeb.TMWebApi.Hubs.Plus6;

	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Core;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

	using IXSALIA.TMWeb.TMWebCoreInterfaces.Leave;
	using IXSALIA.TMWeb.TMWebModel.Staff;
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Year;
	using IXSALIA.TMWeb.Plus6Utils.SyncServiceModel;
	using IXSALIA.TMWeb.TMWebDependencyResolving;
	using IXSALIA.TMWeb.TMWebModel.Leave;
	using IXSALIA.TMWeb.TMWebUtils.Concurrency;
	using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
	using Itenso.TimePeriod;

	using IDependencyResolver = IXSALIA.TMWeb.TMWebDependencyResolving.IDependencyResolver;

	public class ObserverForPlus6SyncHubForStaffGroups : IObserver<IList<GroupAbsenceChangedEvent>>, IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>
	{
		private readonly IHubContext hubContext;

		public ObserverForPlus6SyncHubForStaffGroups() : base()
		{
			// The hub context is fetched once from GlobalHost and reused for every broadcast.
			this.hubContext = GlobalHost.ConnectionManager.GetHubContext<Plus6SyncHub>();
		}

		/// <summary>
		/// Errors and completion from the observed source are ignored.
		/// </summary>
		void IObserver<IList<GroupAbsenceChangedEvent>>.OnError(Exception error)
		{
		}

		void IObserver<IList<GroupAbsenceChangedEvent>>.OnCompleted()
		{
		}
		
		void IObserver<IList<GroupAbsenceChangedEvent>>.OnNext(IList<GroupAbsenceChangedEvent> value)
		{
			// The started task is not awaited, and CancellationToken.None means this work cannot
			// be cancelled from here.
			DefaultTaskScheduler.StartNewAsync(function:async () => await OnNextAsync(value, CancellationToken.None),description:"observer pattern for changed group absences");
		}

		private async Task OnNextAsync(IEnumerable<GroupAbsenceChangedEvent> value, CancellationToken cancellationToken = default)
		{
			if (value == null)
			{
				return;
			}

			// Services resolved here are tied to this resolver, which is disposed when the batch
			// is done.
			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				var staffGroupCore = dependencyResolver.Resolve<IStaffGroupCore>();
				var leaveCore = dependencyResolver.Resolve<ILeaveCore>();

				IList<StaffDto> relevantStaff = new List<StaffDto>();

				var latestYear = DateTime.Now.Year;
				// Starting at the current year means absences lying wholly in later years still
				// produce messages for the current year only.
				var earliestYear = latestYear;

				// Each group is queried once, over the span from its earliest first day to its
				// latest last day: absences on the 3rd–5th and the 10th–12th of a month give one
				// query for the 3rd–12th.
				foreach (var eventGroupedByStaffGroup in value.GroupBy(x => x.Dto.StaffGroupId))
				{
					var staffGroupId = eventGroupedByStaffGroup.Key;
					var minFirstDayOfGroupAbsence = eventGroupedByStaffGroup.Min(x => x.Dto.FirstDayOfAbsence);
					var maxLastDayOfGroupAbsence = eventGroupedByStaffGroup.Max(x => x.Dto.LastDayOfAbsence);

					foreach (var singleStaff in staffGroupCore.GetAllStaffAssignmentsOfStaffGroupForWorkingDays(staffGroupId: staffGroupId, rangeOfWorkingDays: new DateFrame(minFirstDayOfGroupAbsence, maxLastDayOfGroupAbsence)).Select(x => x.StaffDto))
					{
						// Linear check by Id, so staff who belong to several affected groups are
						// sent once per year.
						if (relevantStaff.All(x => x.Id != singleStaff.Id))
						{
							relevantStaff.Add(singleStaff);
						}
					}

					// If the current year is Y and an absence starts in Y−2, the loop below sends
					// years Y−2, Y−1 and Y.
					earliestYear = Math.Min(earliestYear, eventGroupedByStaffGroup.Min(x => x.Dto.FirstDayOfAbsence).Year);
				}

				// Year is the outer loop, so all staff are sent for one year before the next year
				// starts.
				for (int year = earliestYear; year < latestYear + 1; year++)
				{
					foreach (StaffDto singleStaff in relevantStaff)
					{

						StaffLeaveInformationDto staffLeaveInformation;

						try
						{
							staffLeaveInformation = await leaveCore.GetStaffLeaveInformationAsync(
								staffId: singleStaff.Id,
								year: year.ToYear(),
								cancellationToken: cancellationToken);
						}
						catch
						{
							staffLeaveInformation = new StaffLeaveInformationDto() { StaffId = singleStaff.Id, Year = year.ToYear() };
						}

						var messageToSend = new StaffInfoPlus6SyncServiceDto(singleStaff, staffLeaveInformation);

						// Broadcast to all connected hub clients, not only to those concerned with
						// this staff member.
						this.hubContext.Clients.All.ReceiveStaffInfoData(messageToSend);
					}
				}
			}
		}

		void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnError(Exception error)
		{
		}

		void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnCompleted()
		{
		}

		void IObserver<IList<StaffGroupStaffAssignmentChangedEvent>>.OnNext(IList<StaffGroupStaffAssignmentChangedEvent> value)
		{
			DefaultTaskScheduler.StartNewAsync(function: async () => await OnNextAsync(value, CancellationToken.None), description: "observer pattern for changed staff group staff assignments");
		}

		private async Task OnNextAsync(IEnumerable<StaffGroupStaffAssignmentChangedEvent> value, CancellationToken cancellationToken = default)
		{
			if (value == null)
			{
				return;
			}

			using (IDependencyResolver dependencyResolver = DependencyResolving.GetResolver())
			{
				var leaveCore = dependencyResolver.Resolve<ILeaveCore>();

				foreach (var eventGroupedByStaff in value.GroupBy(x => x.Dto.Staff.Id))
				{
					// The staff data sent is taken from the first event for this staff member.
					StaffDto staff = eventGroupedByStaff.First().Dto.Staff;
					Date earliestDate = eventGroupedByStaff.Min(x => x.Dto.DateFrame.FirstDate);

					// Unlike the group absence handler, the start is not limited to the current
					// year: if the earliest date is in a later year, the loop runs zero times and
					// nothing is sent for this staff member.
					var earliestYear = earliestDate.Year;
					var latestYear = DateTime.Now.Year;

					for (int year = earliestYear; year < latestYear + 1; year++)
					{
						StaffLeaveInformationDto staffLeaveInformation;

						try
						{
							staffLeaveInformation = await leaveCore.GetStaffLeaveInformationAsync(
								staffId: staff.Id,
								year: year.ToYear(),
								cancellationToken: cancellationToken);
						}
						catch
						{
							// As above, a failure still yields a message carrying only staff id
							// and year.
							staffLeaveInformation = new StaffLeaveInformationDto() { StaffId = staff.Id, Year = year.ToYear() };
						}

						var messageToSend = new StaffInfoPlus6SyncServiceDto(staff, staffLeaveInformation);

						this.hubContext.Clients.All.ReceiveStaffInfoData(messageToSend);
					}
				}
			}
		}
	}
}
