using IXSALIA.Library.Utils.Common;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Staff.Activity
{
	/// <summary>
	/// Contains the result of preparing setting an activity for e.g. student or vehicle
	/// </summary>
	public class PreparationForSettingStaffActivityResultDto
	{
		public PreparationForSettingStaffActivityResultDto()
		{
		}

		/// <summary>
		/// Specifies, if preparing setting activity was successful
		/// </summary>
		public bool WasSuccessful
		{
			get
			{
				// A null error list counts as success, the same as an empty one.
				if (ErrorTypes == null)
				{
					return true;
				}

				return ErrorTypes.Empty();
			}
		}


		public IEnumerable<PrepareSettingStaffActivityErrorType> ErrorTypes { get; set; }
	}
}
