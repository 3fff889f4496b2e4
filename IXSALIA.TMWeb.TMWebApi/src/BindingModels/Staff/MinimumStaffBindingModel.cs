using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Staff;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Staff
{
	/// <summary>
	/// The id, number and name of a staff.
	/// </summary>
	[DataContract]
	public class MinimumStaffBindingModel
	{
		public MinimumStaffBindingModel()
		{
		}

		/// <summary>
		/// Without a staff the model keeps its defaults.
		/// </summary>
		public MinimumStaffBindingModel(StaffDto staff)
		{
			if (staff == null)
			{
				return;
			}

			Id = staff.Id;
			StaffNumber = staff.StaffNumber;
			Forename = staff.Forename;
			Surname = staff.Surname;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(StaffNumber))]
		public long StaffNumber { get; set; }

		[DataMember(Name = nameof(Forename))]
		public string Forename { get; set; }

		[DataMember(Name = nameof(Surname))]
		public string Surname { get; set; }
	}
}
