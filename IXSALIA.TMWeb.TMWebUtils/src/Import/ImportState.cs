namespace IXSALIA.TMWeb.TMWebUtils.Import {
	/// <summary>
	/// Tells everyone in the process whether an import is changing the data right now.
	/// </summary>
	public static class ImportState {
		private static volatile bool isImportPerforming;

		public static bool IsImportPerforming => isImportPerforming;

		public static void StartImport() {
			isImportPerforming = true;
		}

		public static void CompleteImport() {
			isImportPerforming = false;
		}
	}
}
