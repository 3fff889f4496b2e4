/*
 * Turns a transponder UID of at least four bytes into an int, using only its last four bytes as a
 * big-endian number whose leading byte keeps just its low two bits, so the result lies between 0
 * and 0x03FFFFFF.
 */
using System;

namespace IXSALIA.TMWeb.Plus7SyncServiceConnection.Utils
{
	public static class TransponderUidUtils
	{
		private const int relevantLengthOfUidForTmTransponderNumber = 4;

		public static int ConvertUidToCalvemexTransponderNumber(byte[] uid)
		{
			if (uid == null)
			{
				throw new ArgumentNullException(nameof(uid));
			}
			if (uid.Length < relevantLengthOfUidForTmTransponderNumber)
			{
				throw new ArgumentException($"the length of the uid must be at least four bytes");
			}

			var processedUid = new System.Collections.Generic.List<byte>();

			bool maskFirstByte = true;
			for (int i = uid.Length - 4; i < uid.Length; i++)
			{
				byte autoShiftedEntryFromUid = uid[i];

				if (maskFirstByte)
				{
					autoShiftedEntryFromUid &= 0x03;
					maskFirstByte = false;
				}

				processedUid.Add(autoShiftedEntryFromUid);
			}

			// For last bytes AB CD EF 01, the mask gives 03 CD EF 01, and reversing then reading
			// them little-endian yields 0x03CDEF01.
			int result = BitConverter.ToInt32(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(processedUid)), 0);
			return result;
		}
	}
}
