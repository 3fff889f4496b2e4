/*
 * The units TimeSpanUtils.Round can round to; Minute is the only one.
 */
namespace IXSALIA.Library.Utils.Common {
	public enum TimeSpanRoundingUnitType {
		Minute
	}
}
