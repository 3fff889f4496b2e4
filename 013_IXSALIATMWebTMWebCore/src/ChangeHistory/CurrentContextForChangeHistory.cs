using System;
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

		public CurrentChangeContextDto CurrentChangeContext
		{
			get
			{
				return currentChangeContext;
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
			}
		}
	}
}
