/*
 * Lists every identification token known for one staff. RFID tokens are numbers, and NFC tokens
 * are byte arrays.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Staff
{
	public class StaffIdentificationTokenInformationDto
	{
		public StaffIdentificationTokenInformationDto()
		{
		}

		public long StaffId { get; set; }
		public IEnumerable<long> RfidIdentificationTokens { get; set; }
		public IEnumerable<byte[]> NfcIdentificationTokens { get; set; }
	}
}
