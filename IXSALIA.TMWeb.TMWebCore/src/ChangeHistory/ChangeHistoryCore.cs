/*
 * Serves as a generic base for change-history services. It builds entry DTOs stamped with the
 * current user, the local time and the reason, all taken from a lazily resolved change context. It
 * uses an equality comparer that the subclass supplies to decide whether an old and new value
 * really differ, and it forwards reason updates to the data accessor. Both dependencies are
 * wrapped in Lazy, so neither is resolved until a property getter first reads it.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel.User;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
	/// <inheritdoc cref="IChangeHistoryCore" />
	public abstract class ChangeHistoryCore<Dto, ChangeHistoryDataAccessorT> : IChangeHistoryCore
		where ChangeHistoryDataAccessorT : IChangeHistoryDataAccessor
	{
		/// <summary>
		/// Resolved only on first access through CurrentContextForChangeHistory, so a service that
		/// never builds an entry never resolves the context.
		/// </summary>
		readonly Lazy<ICurrentContextForChangeHistory> lazyCurrentContextForChangeHistory;
		readonly Lazy<ChangeHistoryDataAccessorT> lazyChangeHistoryDataAccessor;



		/// <summary>
		/// gets the equality comparer
		/// </summary>
		/// <returns>the equality comparer</returns>
		protected abstract IEqualityComparer<Dto> GetEqualityComparer();



		ICurrentContextForChangeHistory CurrentContextForChangeHistory
		{
			get
			{
				return lazyCurrentContextForChangeHistory.Value;
			}
		}

		/// <summary>
		/// Typed as the generic accessor parameter, so subclasses passing a more specific accessor
		/// still get the shared reason-update call.
		/// </summary>
		ChangeHistoryDataAccessorT ChangeHistoryDataAccessor
		{
			get
			{
				return lazyChangeHistoryDataAccessor.Value;
			}
		}



		protected ChangeHistoryCore(Lazy<ICurrentContextForChangeHistory> lazyCurrentContextForChangeHistory, Lazy<ChangeHistoryDataAccessorT> lazyChangeHistoryDataAccessor)
		{
			this.lazyCurrentContextForChangeHistory = lazyCurrentContextForChangeHistory;
			this.lazyChangeHistoryDataAccessor = lazyChangeHistoryDataAccessor;
		}



		#region reason of change
		/// <inheritdoc cref = "SetReasonForChangingAsync(long, string, CancellationToken)" />
		public virtual Task<string> SetReasonForChangingAsync(long changeEntryId, string reasonForChanging, CancellationToken cancellationToken = default(CancellationToken))
		{
			// Subclasses may override this. The absence-cause subclass overrides it to throw
			// instead of forwarding.
			return ChangeHistoryDataAccessor.SetReasonForChangingAsync(changeEntryId, reasonForChanging, cancellationToken);
		}
		#endregion



		#region helper functions
		protected TChangeHistoryEntryDto GenerateChangeHistoryEntryDtoFromCurrentChangeContext<TChangeHistoryEntryDto>() where TChangeHistoryEntryDto : ChangeHistoryEntryDto, new()
		{
			// Precondition: a change context must already be set by the caller's surrounding code.
			// Otherwise every entry creation fails here before anything is persisted.
			if (CurrentContextForChangeHistory.CurrentChangeContext == null)
			{
				throw new InvalidOperationException("the current change context of the change history is not set (forgotten annotation?)");
			}

			// Only the user Id is filled on Who, and When is local time from DateTime.Now rather
			// than UTC. Subclasses then fill in their own type-specific fields.
			TChangeHistoryEntryDto changeHistoryEntry = new TChangeHistoryEntryDto()
			{
				Who = new UserDto() { Id = CurrentContextForChangeHistory.CurrentChangeContext.UserId },
				When = DateTime.Now,
				Why = CurrentContextForChangeHistory.CurrentChangeContext.ReasonOfChange
			};

			return changeHistoryEntry;
		}

		/// <summary>
		/// Null handling comes before the comparer, so the comparer never sees null. Both null
		/// gives false, exactly one null gives true, and otherwise the subclass comparer decides.
		/// </summary>
		protected bool HasValueChanged(Dto oldValue, Dto newValue)
		{
			if (oldValue == null && newValue == null)
			{
				return false;
			}
			if (oldValue == null || newValue == null)
			{
				return true;
			}
			// GetEqualityComparer is called on every comparison, so a subclass that builds a new
			// comparer each time allocates once per check.
			return !GetEqualityComparer().Equals(oldValue, newValue);
		}
		#endregion
	}
}
