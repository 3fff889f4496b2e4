/*
 * Reacts to three event streams (changed evaluation months of staff, changed contracts and changed
 * contract assignments) by running automatic time account correction management again for each
 * affected staff member. Each OnNext hands the work to a background task and returns at once. The
 * async handler resolves its cores from a new resolver scope that is disposed when the batch ends.
 * It removes duplicate staff ids and handles them one after another, and a failing staff member is
 * logged and skipped so the rest still run. OnCompleted and OnError do nothing, so the observer
 * stays subscribed after a source ends or fails.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.Contract;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.TimeAccountCorrection
{
    public class ObserverForIAutoTimeAccountCorrectionManagementCore : IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>, IObserver<IList<ContractChangedEvent>>, IObserver<IList<ContractAssignmentChangedEvent>>
    {
        /// <summary>
        /// Shared by all instances and used only to record per-staff failures.
        /// </summary>
        private static readonly ILogger logger = LoggingFactory.CreateLogger<ObserverForIAutoTimeAccountCorrectionManagementCore>();


        #region IObserver

        void IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>.OnCompleted()
        {
            // do nothing, stay subscribed
        }

        void IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>.OnError(Exception error)
        {
            // do nothing, stay subscribed
        }

        /// <summary>
        /// Does not block the publisher; the handler runs with the default cancellation token, so
        /// nothing here can cancel it.
        /// </summary>
        void IObserver<IEnumerable<ChangedEvaluationMonthOfStaffEvent>>.OnNext(IEnumerable<ChangedEvaluationMonthOfStaffEvent> value)
        {
            DefaultTaskScheduler.StartNewAsync(
                async () =>
                {
                    await OnNextAsync(value);
                },
                "async handler for observer pattern for changed evaluation month of staff"
            );
        }

        private async Task OnNextAsync(IEnumerable<ChangedEvaluationMonthOfStaffEvent> value, CancellationToken cancellationToken = default)
        {
            // if no new value has been committed, return immediately
            if (value == null || value.Empty())
            {
                return;
            }

            // One scope per batch: the resolved core stays in use for every staff id in the batch
            // and is released when the using block ends.
            using (var dependencyResolver = DependencyResolving.GetResolver())
            {
                var autoTimeAccountCorrectionManagementCore = dependencyResolver.Resolve<IAutoTimeAccountCorrectionManagementCore>();
                // Events for staff 7, 7 and 9 lead to two management calls, one for 7 and one for
                // 9.
                var staffIds = value.Select(x => x.StaffId).Distinct().ToList();
                foreach (var staffId in staffIds)
                {
                    try
                    {
                        await autoTimeAccountCorrectionManagementCore.ManageAutoTimeAccountCorrectionsAsync(staffId, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and the loop goes on with the next staff id.
                        logger.Error($"cannot manage auto time account corrections of staff with id {staffId}", ex);
                    }
                }
            }
        }

        void IObserver<IList<ContractChangedEvent>>.OnCompleted()
        {
            // do nothing, stay subscribed
        }

        void IObserver<IList<ContractChangedEvent>>.OnError(Exception error)
        {
            // do nothing, stay subscribed
        }

        void IObserver<IList<ContractChangedEvent>>.OnNext(IList<ContractChangedEvent> value)
        {
            DefaultTaskScheduler.StartNewAsync(
                async () =>
                {
                    await OnNextAsync(value);
                },
                "async handler for observer pattern for changed contracts"
            );
        }

        private async Task OnNextAsync(IList<ContractChangedEvent> value, CancellationToken cancellationToken = default)
        {
            // if no new value has been committed, return immediately
            if (value == null || value.Empty())
            {
                return;
            }

            using (var dependencyResolver = DependencyResolving.GetResolver())
            {
                var contractCore = dependencyResolver.Resolve<IContractCore>();
                var autoTimeAccountCorrectionManagementCore = dependencyResolver.Resolve<IAutoTimeAccountCorrectionManagementCore>();

                // get affected staff
                var contractIds = value.Where(x => x.ChangedEvent != ChangedEventType.Deleted).Select(x => x.Dto.ContractId).Distinct().ToList();
                IList<long> idsOfAffectedStaff = new List<long>();
                foreach (var contractId in contractIds)
                {
                    // One lookup per distinct contract, awaited one at a time; this call is
                    // outside the per-staff try, so an exception here ends the whole batch.
                    var idsOfAssignedStaff = await contractCore.GetAssignedStaffOfContractAsync(contractId, cancellationToken);
                    idsOfAffectedStaff.AddRange(idsOfAssignedStaff);
                }

                // A staff member assigned to several changed contracts is managed only once.
                idsOfAffectedStaff = idsOfAffectedStaff.Distinct().ToList();

                // manage the acc
                foreach (var staffId in idsOfAffectedStaff)
                {
                    try
                    {
                        await autoTimeAccountCorrectionManagementCore.ManageAutoTimeAccountCorrectionsAsync(staffId, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        logger.Error($"cannot manage auto time account corrections of staff with id {staffId}", ex);
                    }
                }
            }
        }

        void IObserver<IList<ContractAssignmentChangedEvent>>.OnCompleted()
        {
            // do nothing, stay subscribed
        }

        void IObserver<IList<ContractAssignmentChangedEvent>>.OnError(Exception error)
        {
            // do nothing, stay subscribed
        }

        void IObserver<IList<ContractAssignmentChangedEvent>>.OnNext(IList<ContractAssignmentChangedEvent> value)
        {
            DefaultTaskScheduler.StartNewAsync(
                async () =>
                {
                    await OnNextAsync(value);
                },
                "async handler for observer pattern for changed contract assignments"
            );
        }

        private async Task OnNextAsync(IList<ContractAssignmentChangedEvent> value, CancellationToken cancellationToken = default)
        {
            // if no new value has been committed, return immediately
            if (value == null || value.Empty())
            {
                return;
            }

            using (var dependencyResolver = DependencyResolving.GetResolver())
            {
                var autoTimeAccountCorrectionManagementCore = dependencyResolver.Resolve<IAutoTimeAccountCorrectionManagementCore>();
                // Staff ids come straight from each assignment's DTO, with no contract lookup;
                // unlike the contract handler, this one does not drop events of any change type.
                var staffIds = value.Select(x => x.Dto.StaffId).Distinct().ToList();
                foreach (var staffId in staffIds)
                {
                    try
                    {
                        // Runs in sequence like the other handlers, so a slow call for one staff
                        // member delays the next.
                        await autoTimeAccountCorrectionManagementCore.ManageAutoTimeAccountCorrectionsAsync(staffId, cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        logger.Error($"cannot manage auto time account corrections of staff with id {staffId}", ex);
                    }
                }
            }
        }

        #endregion
    }
}
