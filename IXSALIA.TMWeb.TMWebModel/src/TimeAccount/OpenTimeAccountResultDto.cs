/*
 * Reports the result of opening a staff's time account for a date.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
	public class OpenTimeAccountResultDto
	{
		public OpenTimeAccountResultDto()
		{
		}

		public long StaffId { get; set; }
		/// <summary>
		/// Derived rather than stored: it is true only when ResultType is Successful, so every
		/// other result type counts as failure.
		/// </summary>
		public bool WasSuccessful => ResultType == OpenTimeAccountForDateResultType.Successful;

		public OpenTimeAccountForDateResultType ResultType { get; set; }
	}
}
