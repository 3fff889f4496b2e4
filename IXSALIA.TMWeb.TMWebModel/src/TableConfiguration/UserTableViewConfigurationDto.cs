namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	/// <summary>
	/// Represents the table view configuration a user (a TM-Web user) has set
	/// </summary>
	public class UserTableViewConfigurationDto
	{
		/// <summary>
		/// Initializes new instance of <see cref="UserTableViewConfigurationDto"/>.
		/// </summary>
		public UserTableViewConfigurationDto()
		{
			// Created eagerly, so a fresh instance carries a view with the base defaults rather
			// than null.
			TableViewConfiguration = new TableViewConfigurationDto();
		}

		/// <summary>
		/// Gets or sets table view configuration.
		/// </summary>
		public TableViewConfigurationDto TableViewConfiguration { get; set; }
		/// <summary>
		/// Gets or sets User Id of which has configured the table view.
		/// </summary>
		public long UserId { get; set; }
	}
}
