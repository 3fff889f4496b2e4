using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection;
using IXSALIA.TMWeb.TMWebModel.TimeAccountCorrection.Auto;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   /// <summary>
   /// Disposable so that a caller can release the underlying data access when it is done.
   /// </summary>
   public interface ITimeAccountCorrectionDataAccessor : IDisposable
   {
      #region Calculation
      
      /// <summary>
      /// Gets only <see cref="FixedTimeAccountCorrectionDto"/> and <see cref="VariableTimeAccountCorrectionDto"/>
      /// of the given <see cref="staffIds"/> and <see cref="workingDays"/>.
      /// </summary>
      Task<CalculationTimeAccountCorrectionsDto> GetCalculationTimeAccountCorrectionsOfStaffOnWorkingDaysAsync(IEnumerable<long> staffIds, IDateFrame workingDays, CancellationToken cancellationToken = default);
      
      /// <summary>
      /// Gets all manually entered <see cref="TimeAccountCorrectionDto"/>,
      /// which are grouped by <see cref="StaffTimeAccountCorrectionsDto"/> correlating to the given <see cref="staffIds"/>
      /// and are only on given <see cref="workingDays"/>.
      /// </summary>
      /// <remarks>This includes <b>only</b> current available <see cref="VariableTimeAccountCorrectionDto"/> and <see cref="FixedTimeAccountCorrectionDto"/>,
      /// excludes automatically generated instances like <see cref="AutoVariableTimeAccountCorrectionDto"/> or <see cref="AutoFixedTimeAccountCorrectionDto"/>.</remarks>
      TimeAccountCorrectionsDto GetTimeAccountCorrectionsOfStaffOnWorkingDays(IEnumerable<long> staffIds, IDateFrame workingDays);
      
      #endregion

      #region Variable
      
      /// <summary>
      /// The date frame limits the results to corrections on those dates. The list overload applies
      /// the same frame to every staff id.
      /// </summary>
      Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default);

      Task<IEnumerable<VariableTimeAccountCorrectionDto>> GetVariableTimeAccountCorrectionsAsync(IEnumerable<long> staffIds, IDateFrame dates, CancellationToken cancellationToken = default);
      
      Task<VariableTimeAccountCorrectionDto> GetVariableTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default);

      /// <summary>
      /// Returns the correction as stored, so callers should use the returned dto for the id
      /// assigned on creation.
      /// </summary>
      Task<VariableTimeAccountCorrectionDto> CreateVariableTimeAccountCorrectionAsync(VariableTimeAccountCorrectionDto timeAccountCorrectionToCreate, CancellationToken cancellationToken = default);

      Task<VariableTimeAccountCorrectionDto> EditVariableTimeAccountCorrectionAsync(VariableTimeAccountCorrectionDto timeAccountCorrectionToEdit, CancellationToken cancellationToken = default);

      Task<VariableTimeAccountCorrectionDto> DeleteVariableTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default);
      
      #endregion

      #region Fixed

      Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default);

      Task<IEnumerable<FixedTimeAccountCorrectionDto>> GetFixedTimeAccountCorrectionsAsync(IEnumerable<long> staffIds, IDateFrame dates, CancellationToken cancellationToken = default);

      Task<FixedTimeAccountCorrectionDto> GetFixedTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default);

      /// <summary>
      /// Lets a caller check whether a fixed correction already exists for that staff on that date
      /// before creating another one.
      /// </summary>
      Task<bool> IsFixedTimeAccountCorrectionExistingOnDateForStaffAsync(long staffId, Date date, CancellationToken cancellationToken = default);

      /// <summary>
      /// Fixed corrections use separate create and edit dtos, while variable corrections use the
      /// same dto for both.
      /// </summary>
      Task<FixedTimeAccountCorrectionDto> CreateFixedTimeAccountCorrectionAsync(CreateFixedTimeAccountCorrectionDto timeAccountCorrectionToCreate, CancellationToken cancellationToken = default);

      Task<FixedTimeAccountCorrectionDto> EditFixedTimeAccountCorrectionAsync(EditFixedTimeAccountCorrectionDto timeAccountCorrectionToEdit, CancellationToken cancellationToken = default);

      /// <summary>
      /// Delete returns the removed correction, so callers can still read it afterwards.
      /// </summary>
      Task<FixedTimeAccountCorrectionDto> DeleteFixedTimeAccountCorrectionAsync(long timeAccountCorrectionId, CancellationToken cancellationToken = default);
      
      #endregion

      #region Automatic
      
      /// <summary>
      /// Ensures that the automatic generated time account corrections for a staff exist since a particular date.
      /// </summary>
      /// <param name="staffId">The Id of the staff for whom the automatic time account corrections should be generated</param>
      /// <param name="date">The date since the automatic time account should exist</param>
      /// <param name="autoVariableTimeAccountCorrectionsToCreate">The automatic generated variable time account corrections that should get stored.</param>
      /// <param name="autoFixedTimeAccountCorrectionsToCreate">The automatic generated fixed time account corrections that should get stored.</param>
      /// <param name="autoIncludedOvertimeTimeAccountCorrectionsToCreate">The automatic generated included overtime time account corrections that should get stored.</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>True, if corrections were created; otherwise false.</returns>
      Task<bool> EnsureExistingAutoTimeAccountCorrectionsSinceDateAsync(long staffId, Date date,
         IEnumerable<CreateAutoVariableTimeAccountCorrectionDto> autoVariableTimeAccountCorrectionsToCreate,
         IEnumerable<CreateAutoFixedTimeAccountCorrectionDto> autoFixedTimeAccountCorrectionsToCreate,
         IEnumerable<CreateAutoIncludedOvertimeTimeAccountCorrectionDto> autoIncludedOvertimeTimeAccountCorrectionsToCreate,
         CancellationToken cancellationToken = default);

      /// <summary>
      /// Retrieves the automatic generated variable time account corrections that exist for a staff between two dates.
      /// </summary>
      /// <param name="staffId">The Id of the staff for whom the automatic time account corrections should be retrieved</param>
      /// <param name="dates">The dates in which the automatic time account should exist</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>The automatic generated variable time account corrections that exist for a staff between two dates.</returns>
      Task<IEnumerable<AutoVariableTimeAccountCorrectionDto>> GetAutoVariableTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default);

      /// <summary>
      /// Retrieves the automatic generated fixed time account corrections that exist for a staff between two dates.
      /// </summary>
      /// <param name="staffId">The Id of the staff for whom the automatic time account corrections should be retrieved</param>
      /// <param name="dates">The dates in which the automatic time account should exist</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>The automatic generated fixed time account corrections that exist for a staff between two dates.</returns>
      Task<IEnumerable<AutoFixedTimeAccountCorrectionDto>> GetAutoFixedTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default);

      /// <summary>
      /// Retrieves the automatic generated included overtime time account corrections that exist for a staff between two dates.
      /// </summary>
      /// <param name="staffId">The Id of the staff for whom the automatic time account corrections should be retrieved</param>
      /// <param name="dates">The dates in which the automatic time account should exist</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      /// <returns>The automatic generated included overtime time account corrections that exist for a staff between two dates.</returns>
      Task<IEnumerable<AutoIncludedOvertimeTimeAccountCorrectionDto>> GetAutoIncludedOvertimeTimeAccountCorrectionsAsync(long staffId, IDateFrame dates, CancellationToken cancellationToken = default);

      /// <summary>
      /// Updates the automatic time account corrections.
      /// </summary>
      /// <param name="calculatedAutoTimeAccountCorrectionsToUpdate">The calculated automatic time account corrections that should be updated.</param>
      /// <param name="cancellationToken">The cancellation token used for requests.</param>
      Task UpdateAutoTimeAccountCorrectionsAsync(IEnumerable<ICalculatedAutoTimeAccountCorrectionDto> calculatedAutoTimeAccountCorrectionsToUpdate, CancellationToken cancellationToken = default);
      
      #endregion
   }
}
