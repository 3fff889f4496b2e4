using System;
using IXSALIA.TMWeb.TMWebApi.BindingModels;

namespace IXSALIA.TMWeb.TMWebApi.ModelConverter.TableTypeToTypeConverter
{
	/// <summary>
	/// Names the binding model of the rows of a table of the workflow distribution module.
	/// </summary>
	public interface ITableTypeToTypeConverterForWorkflowDistributionModule
	{
		Type ConvertTableTypeToModelType(TableTypeWebApi tableType);
	}
}
