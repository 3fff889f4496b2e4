using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	/// <summary>
	/// Result of deleting a <see cref="StaffDto"/>.
	/// </summary>
	public class DeleteStaffWithAssignedUserResultDto
	{
		/// <summary>
		/// Static and shared across instances; used only for result types the switch does not
		/// handle.
		/// </summary>
		private static readonly ILogger logger = LoggingFactory.CreateLogger<DeleteStaffWithAssignedUserResultDto>();

		public DeleteStaffWithAssignedUserResultDto()
		{
		}

		/// <summary>
		/// <see cref="StaffDto"/> of deleted <see cref="StaffDto"/>.
		/// </summary>
		public StaffDto DeletedStaff { get; set; }

		/// <summary>
		/// Provides whether deleting was successful or not.
		/// </summary>
		public bool WasSuccessful
		{
			get
			{
				// NothingToDelete counts as success, so deleting an absent staff member is not a
				// failure.
				switch (ResultType)
				{
					case DeleteStaffWithAssignedUserResultType.NothingToDelete:
					case DeleteStaffWithAssignedUserResultType.Successful:
						return true;

					case DeleteStaffWithAssignedUserResultType.Canceled:
					case DeleteStaffWithAssignedUserResultType.Failed:
					case DeleteStaffWithAssignedUserResultType.FailedToDeleteAssignedUser:
						return false;
				}

				// Any result type added later falls through here and reads as failure.
				logger.Error("ResultType not supported " + ResultType);

				return false;
			}
		}

		/// <summary>
		/// <see cref="DeleteStaffWithAssignedUserResultType"/> that indicates how deleting result turned out.
		/// </summary>
		public DeleteStaffWithAssignedUserResultType ResultType { get; set; }
	}
}
