/*
 * Compares evaluation-month definitions by the months they produce rather than by every field. A
 * null definition counts as calendar months starting on day 1. FirstDay only counts when
 * FirstDayType is SpecificDayOfMonth.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth
{
    /// <summary>
    /// Two definitions are equal if they form the same evaluation months; no definition stands for
    /// plain calendar months.
    /// </summary>
    public class ContractEvaluationMonthTimeRangeDefinitionDtoComparer : IEqualityComparer<ContractEvaluationMonthTimeRangeDefinitionDto>
    {
        public bool Equals(ContractEvaluationMonthTimeRangeDefinitionDto x, ContractEvaluationMonthTimeRangeDefinitionDto y)
        {
            return GetMonthType(x) == GetMonthType(y) && GetFirstDay(x) == GetFirstDay(y);
        }

        public int GetHashCode(ContractEvaluationMonthTimeRangeDefinitionDto obj)
        {
            // Hashes the same normalized values that Equals compares, so equal definitions hash
            // alike. For example, a non-specific definition with FirstDay 15 hashes like one with
            // FirstDay 1.
            return ((int)GetMonthType(obj) * 397) ^ GetFirstDay(obj);
        }

        private static EvaluationMonthType GetMonthType(ContractEvaluationMonthTimeRangeDefinitionDto definition)
        {
            return definition?.MonthType ?? EvaluationMonthType.CalendarMonth;
        }

        private static int GetFirstDay(ContractEvaluationMonthTimeRangeDefinitionDto definition)
        {
            // A null definition fails the comparison and yields 1, so FirstDay is only read on a
            // non-null definition.
            return definition?.FirstDayType == FirstDayOfEvaluationMonthTimeRangeType.SpecificDayOfMonth ? definition.FirstDay : 1;
        }
    }
}
