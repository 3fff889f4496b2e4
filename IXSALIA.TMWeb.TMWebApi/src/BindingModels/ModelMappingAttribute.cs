using System;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// Ties a member of a binding model to the column of a configurable table that shows it; without a key the member is a
	/// nested model whose own members carry the mapping.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ModelMappingAttribute : Attribute
	{
		public ModelMappingAttribute()
		{
		}

		public ModelMappingAttribute(TableInformationKey tableInformationKey)
		{
			TableInformationKey = tableInformationKey;
		}

		public TableInformationKey? TableInformationKey { get; }
	}
}
