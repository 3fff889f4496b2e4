/*
 * Binds a print configuration to a user. Unlike the view counterpart, the configuration stays null
 * until it is assigned.
 */
namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	public class UserTablePrintConfigurationDto
	{
		public UserTablePrintConfigurationDto()
		{
		}

		public TablePrintConfigurationDto TablePrintConfiguration { get; set; }
		public long UserId { get; set; }
	}
}
