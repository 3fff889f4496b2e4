/*
 * Mirrors the staff info document layout settings between the model dtos and the web API in both
 * directions. The dto constructors fill the binding models for responses, and ToDto turns a
 * request back into a dto. Nested per-booked-working-time options and result columns are mapped
 * through their own constructors and ToDto methods. Nulls in nested objects and column lists stay
 * null in either direction, and enums are cast between the web API and model types by numeric
 * value.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.WebApi.BindingModels.Export.StaffData.Configuration;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration;
using IXSALIA.TMWeb.TMWebModel.StaffDataExport;

/// <summary>
/// Layout settings of the staff info document; see <see cref="ConfigurationForStaffInfoDocumentDto"/>.
/// </summary>
public class ConfigurationForStaffInfoDocumentBindingModel
{
    /// <summary>
    /// Needed by model binding, which creates the object first and then sets its properties.
    /// </summary>
    public ConfigurationForStaffInfoDocumentBindingModel()
    {
    }

    /// <summary>
    /// The dto must not be null; its members are read without a check.
    /// </summary>
    public ConfigurationForStaffInfoDocumentBindingModel(ConfigurationForStaffInfoDocumentDto dto)
    {
        FontSizeOfTimeBalanceList = dto.FontSizeOfTimeBalanceList;
        FontSizeOutsideOfTimeBalanceList = dto.FontSizeOutsideOfTimeBalanceList;
        // Orientations are cast by numeric value, so OrientationTypeWebApi and OrientationType
        // must keep matching numbers.
        OrientationOfPagesWithTimeBalanceList = (OrientationTypeWebApi)dto.OrientationOfPagesWithTimeBalanceList;
        OrientationOfPagesWithoutTimeBalanceList = (OrientationTypeWebApi)dto.OrientationOfPagesWithoutTimeBalanceList;
        IsShowingAbbreviationExplanation = dto.IsShowingAbbreviationExplanation;
        IsShowingDetailedTimeAccountCorrections = dto.IsShowingDetailedTimeAccountCorrections;
        // A null dto value stays null, so a hidden column stays hidden after a round trip.
        PerBookedWorkingTime = dto.PerBookedWorkingTime == null ? null : new InformationPerBookedWorkingTimeBindingModel(dto.PerBookedWorkingTime);
        // ToList builds the column list once, so the binding model holds its own list rather than
        // a deferred query over the dto.
        WorkingDayEvaluationResultColumns = dto.WorkingDayEvaluationResultColumns?.Select(column => new WorkingDayEvaluationResultColumnWithIndexBindingModel(column)).ToList();
    }

    /// <summary>
    /// Font sizes are passed through as given; no range is enforced here.
    /// </summary>
    public double FontSizeOfTimeBalanceList { get; set; }

    public double FontSizeOutsideOfTimeBalanceList { get; set; }

    [Required]
    public OrientationTypeWebApi OrientationOfPagesWithTimeBalanceList { get; set; }

    [Required]
    public OrientationTypeWebApi OrientationOfPagesWithoutTimeBalanceList { get; set; }

    public bool IsShowingAbbreviationExplanation { get; set; }

    public bool IsShowingDetailedTimeAccountCorrections { get; set; }

    /// <summary>
    /// Null hides the column with the information per booked working time.
    /// </summary>
    public InformationPerBookedWorkingTimeBindingModel PerBookedWorkingTime { get; set; }

    /// <summary>
    /// ToDto keeps null as null; an empty sequence gives an empty list.
    /// </summary>
    public IEnumerable<WorkingDayEvaluationResultColumnWithIndexBindingModel> WorkingDayEvaluationResultColumns { get; set; }

    public ConfigurationForStaffInfoDocumentDto ToDto()
    {
        return new ConfigurationForStaffInfoDocumentDto
        {
            FontSizeOfTimeBalanceList = FontSizeOfTimeBalanceList,
            FontSizeOutsideOfTimeBalanceList = FontSizeOutsideOfTimeBalanceList,
            OrientationOfPagesWithTimeBalanceList = (OrientationType)OrientationOfPagesWithTimeBalanceList,
            OrientationOfPagesWithoutTimeBalanceList = (OrientationType)OrientationOfPagesWithoutTimeBalanceList,
            IsShowingAbbreviationExplanation = IsShowingAbbreviationExplanation,
            IsShowingDetailedTimeAccountCorrections = IsShowingDetailedTimeAccountCorrections,
            PerBookedWorkingTime = PerBookedWorkingTime?.ToDto(),
            WorkingDayEvaluationResultColumns = WorkingDayEvaluationResultColumns?.Select(column => column.ToDto()).ToList()
        };
    }
}

public class InformationPerBookedWorkingTimeBindingModel
{
    public InformationPerBookedWorkingTimeBindingModel()
    {
    }

    public InformationPerBookedWorkingTimeBindingModel(InformationPerBookedWorkingTimeDto dto)
    {
        BookedWorkingTime = dto.BookedWorkingTime;
        AdjustedBookedWorkingTime = dto.AdjustedBookedWorkingTime;
        RawDuration = dto.RawDuration;
    }

    public bool BookedWorkingTime { get; set; }

    public bool AdjustedBookedWorkingTime { get; set; }

    public bool RawDuration { get; set; }

    public InformationPerBookedWorkingTimeDto ToDto()
    {
        return new InformationPerBookedWorkingTimeDto
        {
            BookedWorkingTime = BookedWorkingTime,
            AdjustedBookedWorkingTime = AdjustedBookedWorkingTime,
            RawDuration = RawDuration
        };
    }
}

/// <summary>
/// A working day evaluation result column; SubKey is the premium definition id of a premium column.
/// </summary>
public class WorkingDayEvaluationResultColumnBindingModel
{
    public WorkingDayEvaluationResultColumnBindingModel()
    {
    }

    public WorkingDayEvaluationResultColumnBindingModel(WorkingDayEvaluationResultColumnDto dto)
    {
        Type = (WorkingDayEvaluationResultColumnTypeWebApi)dto.Type;
        SubKey = dto.SubKey;
    }

    /// <summary>
    /// ToDto casts this to WorkingDayEvaluationResultColumnType by numeric value.
    /// </summary>
    [Required]
    public WorkingDayEvaluationResultColumnTypeWebApi Type { get; set; }

    /// <summary>
    /// Copied for every column type; nothing here checks that only premium columns carry a SubKey.
    /// </summary>
    public long? SubKey { get; set; }
}

/// <summary>
/// A working day evaluation result column with its position in the time balance list.
/// </summary>
public class WorkingDayEvaluationResultColumnWithIndexBindingModel : WorkingDayEvaluationResultColumnBindingModel
{
    public WorkingDayEvaluationResultColumnWithIndexBindingModel()
    {
    }

    /// <summary>
    /// The base constructor maps Type and SubKey first; this one only adds the index.
    /// </summary>
    public WorkingDayEvaluationResultColumnWithIndexBindingModel(WorkingDayEvaluationResultColumnWithIndexDto dto) : base(dto)
    {
        Index = dto.Index;
    }

    /// <summary>
    /// Indexes are copied as given; duplicates or gaps are not checked here.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Only the indexed subclass converts back to a dto, so columns that arrive in a request are
    /// always indexed ones.
    /// </summary>
    public WorkingDayEvaluationResultColumnWithIndexDto ToDto()
    {
        return new WorkingDayEvaluationResultColumnWithIndexDto
        {
            Type = (WorkingDayEvaluationResultColumnType)Type,
            SubKey = SubKey,
            Index = Index
        };
    }
}
