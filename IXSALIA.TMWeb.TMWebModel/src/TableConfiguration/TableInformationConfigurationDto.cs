namespace IXSALIA.TMWeb.TMWebModel.TableConfiguration
{
	/// <summary>
	/// Configuration information on each column (Selected value) of the table view
	/// </summary>
	public class TableInformationConfigurationDto
	{
		/// <summary>
		/// name of the column header
		/// </summary>
		public TableInformationDescriptionDto InformationDescription { get; set; }

		/// <summary>
		/// should the column (selector value) be displayed
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// absolute position of the column in the view
		/// </summary>
		public int Position { get; set; }

		/// <summary>
		/// Copied by Clone, so the clone stands for the same stored row.
		/// </summary>
		public long Id { get; set; }

		/// <summary>
		/// Deep copies only Key and SubKey of the description; throws if InformationDescription or
		/// its Definition is null.
		/// </summary>
		public TableInformationConfigurationDto Clone()
		{
			return new TableInformationConfigurationDto
			{
				Id = Id,
				InformationDescription = new TableInformationDescriptionDto
				{
					Definition = new TableInformationDefinitionDto
					{
						Key = InformationDescription.Definition.Key,
						SubKey = InformationDescription.Definition.SubKey
					}
				},
				Position = Position,
				Visible = Visible
			};
		}
	}
}
