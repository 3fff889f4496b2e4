/*
 * Declares access to per-staff time account settings: reading them for one, several or all staff,
 * updating a staff member's closing date, and two synchronous queries about closed periods. The
 * interface is IDisposable, so whoever holds an instance must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.TimeAccount;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
   public interface ITimeAccountDataAccessor : IDisposable
   {
      Task<TimeAccountSettingsDto> GetTimeAccountSettingsOfStaffAsync(long staffId, CancellationToken cancellationToken = default);

      Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfStaffAsync(IEnumerable<long> staffIds, CancellationToken cancellationToken = default);

      Task<IEnumerable<TimeAccountSettingsDto>> GetTimeAccountSettingsOfAllStaffAsync(CancellationToken cancellationToken = default);

      /// <summary>
      /// The closing date is nullable, so the signature allows clearing it as well as setting it.
      /// </summary>
      Task<TimeAccountSettingsDto> UpdateClosingDateOfTimeAccountOfStaffAsync(long staffId, Date? closingDate, CancellationToken cancellationToken = default);

      /// <summary>
      /// Synchronous query that takes a contract id rather than a staff id.
      /// </summary>
      bool IsContractAssignedDuringClosedTimeAccount(long contractId);
      
      /// <summary>
      /// Gets the latest closing date of all staff.
      /// </summary>
      /// <returns>The latest closing date.</returns>
      Date? GetLatestClosingDate();
   }
}
