using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.Library.Utils.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.Holiday;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.Configuration;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebCore.Shift
{
    /// <summary>
    /// This class serves as a base class to calculate the <see cref="ShiftConfigurationOverviewDto"/>.
    /// <para>
    /// Shift worker configuration calculation is no core feature of TM Enterprise-as-a-Service.
    /// Instead, it is an optional feature available as an app, which is in fact what this class is
    /// for. It is intended to be sub-classed within the shift worker configuration calculation
    /// app, which then implements the core logic.
    /// </para>
    /// </summary>
    public class ShiftConfigurationEvaluationCoreBase : IShiftConfigurationEvaluationCoreBase
    {
        /// <inheritdoc></inheritdoc>
        public Task<ShiftConfigurationOverviewDto> GetConfigurationOverviewForStaffAsync(IEnumerable<long> staffIds, IDateFrame workingDays,
            IEnumerable<ContractAssignmentDto> relevantContractAssignments, IEnumerable<HolidayOfStaffDto> holidays,CancellationToken cancellationToken = default)
        {
            // Contract assignments and holidays are only null-checked here and play no part in the
            // result, but the checks keep the null contract the same for subclasses that do use
            // them.
            CheckUtils.EnsureNotNull(staffIds, workingDays, relevantContractAssignments, holidays);

            // Nothing runs asynchronously, so the cancellation token is ignored and the overview
            // comes back as an already completed task.
            return Task.FromResult(GenerateEmptyShiftConfigurationOverviewDto(staffIds, workingDays));
        }

        /// <summary>
        /// Builds one entry per staff member and working day, so 3 staff over 5 working days give
        /// 15 entries. Duplicate staff ids yield duplicate entries, and an empty input on either
        /// side gives an empty configuration list.
        /// </summary>
        public static ShiftConfigurationOverviewDto GenerateEmptyShiftConfigurationOverviewDto(IEnumerable<long> staffIds, IDateFrame workingDays)
            => new()
            {
                ShiftSchedules = Enumerable.Empty<CalculationShiftScheduleDto>(),
                ShiftGroups = Enumerable.Empty<CalculationShiftGroupDto>(),
                ShiftSequenceDefinitions = Enumerable.Empty<CalculationShiftSequenceDefinitionDto>(),
                DailyShiftSchedules = Enumerable.Empty<CalculationDailyShiftScheduleDto>(),
                Configuration = staffIds
                                .SelectMany(staffId => workingDays.Select(workingDay => (staffId,workingDay)))
                                .Select(tuple => new ShiftConfigurationOfSingleStaffAndWorkingDayDto
                                {
                                    StaffId = tuple.staffId,
                                    WorkingDay = tuple.workingDay,
                                    WorkingDayValidity = WorkingDayValidityType.Invalid,
                                })
                                .ToList()
            };
    }
}
