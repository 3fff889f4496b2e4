using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	/// <summary>
	/// All fields nullable so missing data stays apart from false or the default.
	/// </summary>
	public class StaffMasterDataForLeaveCalculationDto
	{
		public StaffMasterDataForLeaveCalculationDto()
		{
		}

		public Date? CommencementOfWorkDate { get; set; }
		public Date? LeavingDate { get; set; }

		/// <summary>
		/// The birth date is required for determing the maximum amount of annual leave of young people based on their age.
		/// </summary>
		public Date? BirthDate { get; set; }

		/// <summary>
		/// Seriously handicapped people are entitled to five working days more holidays per year.
		/// </summary>
		public bool? IsHandicapped { get; set; }
	}
}
