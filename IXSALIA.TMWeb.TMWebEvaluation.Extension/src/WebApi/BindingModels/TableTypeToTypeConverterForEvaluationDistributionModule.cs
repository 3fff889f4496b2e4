/*
 * Maps a web API table type to the binding model type used for its rows in the evaluation
 * distribution module. Three table types are supported.
 */
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.ModelConverter.TableTypeToTypeConverter;
using System;

namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels
{
    public class TableTypeToTypeConverterForEvaluationDistributionModule : ITableTypeToTypeConverterForEvaluationDistributionModule
    {
        public Type ConvertTableTypeToModelType(TableTypeWebApi tableType)
        {
            switch (tableType)
            {
                case TableTypeWebApi.Credited_Time_Overview:
                    return typeof(CreditedTimeOverviewForStaffBindingModel);
                case TableTypeWebApi.Time_Account_Trend:
                    return typeof(TimeAccountTrendForMonthBindingModel);
                case TableTypeWebApi.Working_Day_Overview:
                    return typeof(WorkingDayListOfSingleStaffBindingModel);
            }

            // Reached for any table type the switch does not list, and carries no message.
            throw new InvalidOperationException();
        }
    }
}
