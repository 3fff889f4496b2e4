using System.ComponentModel.DataAnnotations;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Contract.EvaluationMonth;

namespace IXSALIA.TMWeb.TMWebEntityModel.Contract.EvaluationMonth
{
    /// <summary>
    /// Where the evaluation month of a contract starts, when it deviates from the calendar month.
    /// The contract's key is the key of the row (see TMWebEntities).
    /// </summary>
    public class ContractEvaluationMonthTimeRangeDefinition
    {
        [Key]
        public long ContractId { get; set; }

        public EvaluationMonthType MonthType { get; set; }

        public FirstDayOfEvaluationMonthTimeRangeType FirstDayType { get; set; }

        public int FirstDay { get; set; }

        public ContractEvaluationMonthTimeRangeDefinitionDto ToDto()
        {
            return new ContractEvaluationMonthTimeRangeDefinitionDto
            {
                MonthType = MonthType,
                FirstDayType = FirstDayType,
                FirstDay = FirstDay
            };
        }

        public void ImportDto(ContractEvaluationMonthTimeRangeDefinitionDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            MonthType = dto.MonthType;
            FirstDayType = dto.FirstDayType;
            FirstDay = dto.FirstDay;
        }
    }
}
