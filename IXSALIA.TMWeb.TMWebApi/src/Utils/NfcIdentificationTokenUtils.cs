using System.Linq;
using System.Numerics;

namespace IXSALIA.TMWeb.TMWebApi.Utils
{
	public static class NfcIdentificationTokenUtils
	{
		/// <summary>
		/// The token bytes read as one unsigned big-endian number, written in decimal (e.g. { 0x01, 0x00 } gives "256").
		/// </summary>
		public static string ConvertToBigIntegerString(byte[] nfcIdentificationToken)
		{
			// BigInteger reads little-endian two's complement, so the bytes are reversed and a zero byte keeps the number positive.
			return new BigInteger(nfcIdentificationToken.Reverse().Concat(new byte[] { 0 }).ToArray()).ToString();
		}
	}
}
