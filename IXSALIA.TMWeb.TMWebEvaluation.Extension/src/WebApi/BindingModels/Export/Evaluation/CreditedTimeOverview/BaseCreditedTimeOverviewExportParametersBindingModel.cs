/*
 * Binds the request parameters of a credited time overview export and turns them into the export
 * parameters object. ToDto lets the base class build the object for the given initiator, then
 * copies the decimal rendering flag and the custom master data definition ids onto it.
 * PeriodSelectionBindingModel holds either a date range or a month range, chosen by Type. It
 * offers one conversion for each kind, and each conversion first checks Type and then checks that
 * its own fields are set.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview;

using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.Evaluation.CreditedTimesOverview;

using System.ComponentModel.DataAnnotations;
using System;

using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;

using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.Evaluation.CreditedTimeOverview.PeriodSelection;
using IXSALIA.TMWeb.TMWebException.General;
using IXSALIA.TMWeb.TMWebModel.Calculation.Month;

public abstract class BaseCreditedTimeOverviewExportParametersBindingModel : BaseEvaluationExportOnlyForXlsxParametersBindingModel
{
    [Required]
    public PeriodSelectionBindingModel PeriodSelection { get; set; }

    [Required]
    public bool IsTimeSpanRenderingDecimal { get; set; }

    [Required]
    public IEnumerable<long> IncludingCustomStaffMasterDataDefinitionIds { get; set; }

    public CreditedTimeOverviewExportParametersDto ToDto(long initiator)
    {
        CreditedTimeOverviewExportParametersDto dto = this.ToDto<CreditedTimeOverviewExportParametersDto>(initiator);
        dto.IsTimeSpanRenderingDecimal = this.IsTimeSpanRenderingDecimal;
        dto.IncludingCustomStaffMasterDataDefinitionIds = this.IncludingCustomStaffMasterDataDefinitionIds;
        return dto;
    }
}

public class PeriodSelectionBindingModel
{
    /// <summary>
    /// Type decides whether StartDate/EndDate or Months is meant to be filled; those fields are not
    /// Required and may stay null.
    /// </summary>
    [Required]
    public PeriodSelectionTypeWebApi Type { get; set; }

    public PostDateBindingModel StartDate { get; set; }

    public PostDateBindingModel EndDate { get; set; }

    public EvaluationMonthRangeBindingModel Months { get; set; }

    public IDateFrame ToDateFrame()
    {
        // A wrong Type means the caller used the wrong conversion, so it raises
        // InvalidOperationException rather than a parameter error.
        if (this.Type != PeriodSelectionTypeWebApi.Dates)
        {
            throw new InvalidOperationException($"only available with selection type {PeriodSelectionTypeWebApi.Dates}");
        }
        // Missing dates are bad request input and are reported as ParametersAreInvalidException.
        if (this.StartDate == null || this.EndDate == null)
        {
            throw new ParametersAreInvalidException("start and end date must be set");
        }

        return new DateFrame(this.StartDate.ToItensoDate(), this.EndDate.ToItensoDate());
    }

    public CalculationMonthRangeDto ToCalculationMonthRangeDto()
    {
        if (this.Type != PeriodSelectionTypeWebApi.Months)
        {
            throw new InvalidOperationException($"only available with selection type {PeriodSelectionTypeWebApi.Months}");
        }
        // A null Months and a null result from its conversion both end in the same
        // ParametersAreInvalidException below.
        CalculationMonthRangeDto dto = this.Months?.ToCalculationMonthRangeDto();
        if (dto == null)
        {
            throw new ParametersAreInvalidException("start and end month must be set");
        }

        return dto;

    }
}
