using System;
using System.Threading;
using IXSALIA.TMWeb.TMWebCoreInterfaces.ChangeHistory;
using IXSALIA.TMWeb.TMWebModel.ChangeHistory.ChangeContext;

namespace IXSALIA.TMWeb.TMWebCore.ChangeHistory
{
	/// <summary>
	/// Holds who changed what and why for the history entries written while this instance is in
	/// use.
	/// </summary>
	public class CurrentContextForChangeHistory : ICurrentContextForChangeHistory
	{
		private CurrentChangeContextDto currentChangeContext;

		/// <summary>
		/// The context set last in the current asynchronous flow: the observers write the entries in background work started
		/// by the change (in a resolver scope of its own, whose instance has no context set).
		/// </summary>
		private static readonly AsyncLocal<CurrentChangeContextDto> currentChangeContextOfFlow = new AsyncLocal<CurrentChangeContextDto>();

		public CurrentChangeContextDto CurrentChangeContext
		{
			get
			{
				return currentChangeContext ?? currentChangeContextOfFlow.Value;
			}
			set
			{
				// A context must always carry a reason; a null context or a null reason is
				// rejected.
				if (value == null)
				{
					throw new ArgumentNullException("CurrentChangeContext.value");
				}

				if (value.ReasonOfChange == null)
				{
					throw new ArgumentNullException("CurrentChangeContext.value.ReasonOfChange");
				}

				// Stores a copy made through the copy constructor.
				currentChangeContext = new CurrentChangeContextDto(value);
				currentChangeContextOfFlow.Value = currentChangeContext;
			}
		}
	}
}
