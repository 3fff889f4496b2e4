namespace IXSALIA.Library.Utils.Common {
	public enum TimeSpanRoundingModeType {
		/// <summary>
		/// To the nearest whole unit, halves away from zero.
		/// </summary>
		Nearest,
		/// <summary>
		/// To the next whole unit towards negative infinity.
		/// </summary>
		Down
	}
}
