namespace IXSALIA.Library.Utils.Common.OS {
	public enum WindowsVersionType {
		/// <summary>
		/// Any other Windows version or operating system.
		/// </summary>
		Unknown,
		Windows7,
		Windows8,
		Windows8_1,
		Windows10,
		Server2012,
		Server2012r2
	}
}
