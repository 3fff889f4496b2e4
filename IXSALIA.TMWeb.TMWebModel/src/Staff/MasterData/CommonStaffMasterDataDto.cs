/*
 * Holds the general part of a staff's master data: names, staff number, salutation, title,
 * identification tokens and three optional dates. The dates use the Itenso Date type.
 */
using Itenso.TimePeriod;
namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData
{
	public class CommonStaffMasterDataDto
	{
		public CommonStaffMasterDataDto()
		{
		}

		public string Forename { get; set; }
		public string Surname { get; set; }
		public long StaffNumber { get; set; }
		public long? IdentificationToken { get; set; }
		/// <summary>
		/// NFC tokens are raw bytes, while the RFID-style token above is an optional number.
		/// </summary>
		public byte[] NfcIdentificationToken { get; set; }

		public GenderType Salutation { get; set; }
		public string Title { get; set; }

		public Date? CommencementOfWorkDate { get; set; }
		public Date? LeavingDate { get; set; }
		public Date? BirthDate { get; set; }
	}
}
