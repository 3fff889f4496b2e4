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
				// The staff counts as deleted even when its assigned user could not be deleted.
				switch (ResultType)
				{
					case DeleteStaffWithAssignedUserResultType.StaffAndAssignedUserHaveBeenDeleted:
					case DeleteStaffWithAssignedUserResultType.StaffHasBeenDeletedNoAssignedUser:
					case DeleteStaffWithAssignedUserResultType.StaffHasBeenDeletedButAssignedUserIsNotDeletable:
						return true;

					case DeleteStaffWithAssignedUserResultType.StaffCannotBeDeletedWithAssignedUser:
					case DeleteStaffWithAssignedUserResultType.StaffCannotBeDeletedNoAssignedUser:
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
