/*
 * Flattens a user and the staff assigned to it into one record for the client, copying the user's
 * id and name and three staff values.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.User;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.User
{
	/// <summary>
	/// A user and the staff assigned to the user.
	/// </summary>
	[DataContract]
	public class UserWithAssignedStaffBindingModel
	{
		public UserWithAssignedStaffBindingModel()
		{
		}

		public UserWithAssignedStaffBindingModel(UserWithEmailAndStaffDto user)
		{
			Id = user.Id;
			UserName = user.UserName;
			// A user without staff gets null for StaffId, StaffForename and StaffSurname instead
			// of failing.
			StaffId = user.Staff?.Id;
			StaffForename = user.Staff?.Forename;
			StaffSurname = user.Staff?.Surname;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(UserName))]
		public string UserName { get; set; }

		[DataMember(Name = nameof(StaffId))]
		public long? StaffId { get; set; }

		[DataMember(Name = nameof(StaffForename))]
		public string StaffForename { get; set; }

		[DataMember(Name = nameof(StaffSurname))]
		public string StaffSurname { get; set; }
	}
}
