/*
 * Carries a custom absence workflow type between the web client and the model layer in both
 * directions. The DTO constructor fills this model from the model layer, and ToDto copies the same
 * fields back. A field added on one side must be added on the other too. The parameterless
 * constructor lets a request body be bound into it.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.Workflow.Extension.Model.CustomWorkflowType;

namespace IXSALIA.TMWeb.Workflow.Extension.WebApi.BindingModel.CustomWorkflowType
{
    /// <summary>
    /// A custom absence workflow type as read and saved by the client.
    /// </summary>
    public class GetCustomAbsenceWorkflowTypeBindingModel : BaseCustomWorkflowTypeBindingModel
    {
        public GetCustomAbsenceWorkflowTypeBindingModel()
        {
        }

        public GetCustomAbsenceWorkflowTypeBindingModel(CustomAbsenceWorkflowTypeDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Id = dto.Id;
            Name = dto.Name;
            IsCommentRequired = dto.IsCommentRequired;
            IsDeclarationOfPeriodPossible = dto.IsDeclarationOfPeriodPossible;
            IsDeclarationOfNumberOfHoursPossible = dto.IsDeclarationOfNumberOfHoursPossible;
            // Here and in ToDto, the enum cast keeps the number, not the name.
            // AffectedDaysTypeWebApi and AffectedDaysType must therefore keep matching numbers for
            // each member, and a number with no member passes through without error.
            DefaultForAffectedDays = (AffectedDaysTypeWebApi)dto.DefaultForAffectedDays;
        }

        public long Id { get; set; }

        public bool IsCommentRequired { get; set; }

        public bool IsDeclarationOfPeriodPossible { get; set; }

        public bool IsDeclarationOfNumberOfHoursPossible { get; set; }

        public AffectedDaysTypeWebApi DefaultForAffectedDays { get; set; }

        public CustomAbsenceWorkflowTypeDto ToDto() => new CustomAbsenceWorkflowTypeDto
        {
            Id = Id,
            Name = Name,
            IsCommentRequired = IsCommentRequired,
            IsDeclarationOfPeriodPossible = IsDeclarationOfPeriodPossible,
            IsDeclarationOfNumberOfHoursPossible = IsDeclarationOfNumberOfHoursPossible,
            DefaultForAffectedDays = (AffectedDaysType)DefaultForAffectedDays
        };
    }
}
