/*
 * Maps the table types of the shift module's web API tables to the binding model type that
 * describes their rows, and rejects every other table type with an exception. The mapping is a
 * single stateless switch, so the same table type always yields the same model type.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.ModelConverter.TableTypeToTypeConverter;
using IXSALIA.TMWeb.TMWebException.TableConfiguration;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.ContractAssignmentInfo;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.GroupAssignment;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.ModelConverter
{
    public class TableTypeToTypeConverterForShiftDistributionModule : ITableTypeToTypeConverterForShiftDistributionModule
    {
        public Type ConvertTableTypeToModelType(TableTypeWebApi tableType)
        {
            // Eleven table types map onto eight binding model types; a new shift table type needs
            // its own case here or it falls through to the exception below.
            switch (tableType)
            {
                // Shift Schedule
                case TableTypeWebApi.TBLME_SCHEDULE_SHIFT_SCHEDULES:
                    return typeof(MinimalShiftScheduleBindingModel);

                // Daily Work Schedule Overview
                case TableTypeWebApi.TBLME_SCHEDULE_GET_DAILY_WORK_SCHEDULES_OVERVIEW_OF_SHIFT_SCHEDULE:
                    return typeof(GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel);

                // Daily Shift Schedule Overview
                case TableTypeWebApi.TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SHIFT_SCHEDULE:
                case TableTypeWebApi.TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SHIFT_GROUP:
                case TableTypeWebApi.TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SHIFT_SEQUENCE_DEFINITION:
                case TableTypeWebApi.TBLME_SCHEDULE_GET_DAILY_SHIFT_SCHEDULES_OVERVIEW_OF_SEQUENCE_PROGRAM:
                    // The four daily shift schedule overviews share one row model, whether they
                    // are reached from a shift schedule, a shift group, a sequence definition or a
                    // sequence program.
                    return typeof(GetDailyShiftScheduleOverviewBindingModel);

                // ShiftSequenceDefinition Overview
                case TableTypeWebApi.TBLME_SCHEDULE_GET_SHIFT_SEQUENCE_DEFINITIONS_OF_SHIFT_GROUP:
                    return typeof(GetShiftSequenceDefinitionOverviewBindingModel);

                // Shift Group
                case TableTypeWebApi.TBLME_SCHEDULE_GET_SHIFT_GROUPS_OF_SHIFT_SEQUENCE_DEFINITION:
                    return typeof(GetMinimumShiftGroupBindingModel);

                // Selectable Shift Group
                case TableTypeWebApi.TBLME_SCHEDULE_GET_SELECTABLE_SHIFT_GROUPS_OF_SHIFT_SEQUENCE_DEFINITION:
                    return typeof(GetSelectableShiftGroupBindingModel);

                // Contract assigned to shiftschedule
                case TableTypeWebApi.TBLME_SCHEDULE_GET_CONTRACTS_ASSIGNED_TO_SHIFT_SCHEDULE:
                    return typeof(ContractAssignedToShiftScheduleBindingModel);

                // Staff assigned to shiftschedule per groupassignment and via contract
                case TableTypeWebApi.TBLME_SCHEDULE_GET_STAFF_ASSIGNED_TO_SHIFT_SCHEDULE_VIA_CONTRACT:
                    return typeof(StaffAssignedToShiftScheduleViaContractBindingModel);

                // Any table type not listed above, including those belonging to other modules,
                // throws a table configuration exception whose message carries the enum value's
                // name.
                default:
                    throw new TableConfigurationTableTypeIsNotSupportedException("not supported table type " + EnumUtils.GetNameOfValue(tableType));
            }
        }
    }
}
