/*
 * Maps each of eight web API table types belonging to staff grouping to the binding model type
 * that describes its rows, so callers can turn a table type value into a System.Type.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.ModelConverter
{
	using System;

	using IXSALIA.TMWeb.TMWebApi.ModelConverter.TableTypeToTypeConverter;
	using IXSALIA.TMWeb.TMWebApi.BindingModels;

	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.ChangeHistory;
	using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.GroupMandatoryOvertime;

	public class TableTypeToTypeForStaffGroupsConverter : ITableTypeToTypeConverterForStaffGroupingDistributionModule
	{
		public Type ConvertTableTypeToModelType(TableTypeWebApi tableType)
		{
			// Each case returns directly, so only a value with no matching case reaches the line
			// after the switch.
			switch (tableType)
			{
				case TableTypeWebApi.GetDetailedStaffGroup:
					return typeof(GetDetailedStaffGroupWithHierarchyBindingModel);
				case TableTypeWebApi.GetStaffGroupType:
					return typeof(GetStaffGroupTypeBindingModel);
				case TableTypeWebApi.GetStaffGroupTypeHierarchy:
					return typeof(GetStaffGroupTypeHierarchyBindingModel);
				case TableTypeWebApi.GetStaffGroupTypeWithHierarchy:
					return typeof(GetStaffGroupTypeWithHierarchyBindingModel);
				case TableTypeWebApi.GetStaffGroupWithoutSensibleInformation:
					return typeof(GetStaffGroupWithoutSensibleInformationBindingModel);
				case TableTypeWebApi.ChangeOfGroupAbsence:
					return typeof(ChangeOfGroupAbsenceBindingModel);
				case TableTypeWebApi.GetGroupAbsence:
					return typeof(GetGroupAbsenceBindingModel);
				case TableTypeWebApi.GetGroupMandatoryOvertime:
					return typeof(GetGroupMandatoryOvertimeBindingModel);
			}

			// Any other table type value ends here in an InvalidOperationException with no
			// message, so a new table type for these models needs its own case above.
			throw new InvalidOperationException();
		}
	}
}
