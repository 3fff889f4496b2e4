/*
 * Reports the result of closing a staff's time account. The success flag is stored separately from
 * the result type.
 */
namespace IXSALIA.TMWeb.TMWebModel.TimeAccount
{
	public class CloseTimeAccountResultDto
	{
		public CloseTimeAccountResultDto()
		{
		}

		public long StaffId { get; set; }

		public bool WasSuccessful { get; set; }

		public CloseTimeAccountForDateResultType ResultType { get; set; }
	}
}
