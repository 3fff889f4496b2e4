/*
 * Turns a ChangeHistoryEntryForGroupAbsenceDto into the Web API model of one group absence change.
 * Parse fills the shared fields through GenerateChangeBindingModel, sets the reason and type, then
 * hands off by ChangeType to one of three fill methods. Create reads only the new absence, Delete
 * reads only the old one, and Edit pairs new with old in each ChangeBindingModel. The staff group
 * part is filled through StaffGroupOfChangeOfAbsenceBindingModel.ImportDto, together with the type
 * name kept on the DTO.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels.ChangeHistory
{
    using System;
    using System.Runtime.Serialization;

    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.Absence;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory.Absence;
    using IXSALIA.TMWeb.TMWebModel.ChangeHistory;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    [DataContract]
    public class ChangeOfGroupAbsenceBindingModel : ChangeOfAbsenceBindingModel
    {
        /// <summary>
        /// StaffGroup is created here so each fill method can call ImportDto on it without creating
        /// it first.
        /// </summary>
        public ChangeOfGroupAbsenceBindingModel()
        {
            StaffGroup = new StaffGroupOfChangeOfAbsenceBindingModel();
        }

        /// <summary>
        /// Serialized as "Group" rather than under the property name.
        /// </summary>
        [DataMember(Name = "Group")]
        [ModelMapping]
        public StaffGroupOfChangeOfAbsenceBindingModel StaffGroup { get; set; }

        public static ChangeOfGroupAbsenceBindingModel Parse(ChangeHistoryEntryForGroupAbsenceDto dto)
        {
            var bindingModel = GenerateChangeBindingModel<ChangeOfGroupAbsenceBindingModel>(dto);
            // The reason text is taken from the DTO's Why field and wrapped in its own binding
            // model.
            bindingModel.Reason = new ReasonForChangeBindingModel(dto.Why);
            // The type is converted before the switch, so an unknown ChangeType throws
            // InvalidOperationException here and never reaches the switch default.
            bindingModel.Type = ConvertGroupAbsenceChangeTypeToChangeTypeWebApi(dto.ChangeType);

            switch (dto.ChangeType)
            {
                case GroupAbsenceChangeType.Create:
                    FillModelForCreatedGroupAbsence(bindingModel, dto);
                    break;
                case GroupAbsenceChangeType.Edit:
                    FillModelForEditedGroupAbsence(bindingModel, dto);
                    break;
                case GroupAbsenceChangeType.Delete:
                    FillModelForDeletedGroupAbsence(bindingModel, dto);
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return bindingModel;
        }

        /// <summary>
        /// A created absence has only an after state, so every ChangeBindingModel gets just one
        /// value, taken from NewGroupAbsence.
        /// </summary>
        private static void FillModelForCreatedGroupAbsence(
            ChangeOfGroupAbsenceBindingModel bindingModel,
            ChangeHistoryEntryForGroupAbsenceDto dto)
        {
            bindingModel.StaffGroup.ImportDto(dto.NewGroupAbsence.StaffGroup, dto.StaffGroupTypeName);
            bindingModel.AbsenceCause = new ChangeBindingModel<AbsenceCauseOfChangeOfAbsenceBindingModel>(new AbsenceCauseOfChangeOfAbsenceBindingModel(dto.NewGroupAbsence.AbsenceCause));
            // Itenso Date values are passed on as their DateTime.
            bindingModel.FirstDay = new ChangeBindingModel<DateTime?>(dto.NewGroupAbsence.FirstDayOfAbsence.DateTime);
            bindingModel.LastDay = new ChangeBindingModel<DateTime?>(dto.NewGroupAbsence.LastDayOfAbsence.DateTime);
            // The enum cast maps by underlying number, so CalculationForAbsenceDurationTypeWebApi
            // must keep the same numeric values as the model enum. The same holds for the day
            // evaluation cast below and for the casts in the other fill methods.
            bindingModel.CalculationTypeForAbsenceDuration = new ChangeBindingModel<CalculationForAbsenceDurationTypeWebApi?>((CalculationForAbsenceDurationTypeWebApi)dto.NewGroupAbsence.CalculationTypeForAbsenceDuration);
            bindingModel.FixedDurationValue = new ChangeBindingModel<TimeSpan?>(dto.NewGroupAbsence.FixedDurationValue);
            bindingModel.IsOnlyValidAtWorkingDays = new ChangeBindingModel<bool?>(dto.NewGroupAbsence.IsOnlyValidAtWorkingDays);
            bindingModel.DayEvaluation = new ChangeBindingModel<AbsenceDayEvaluationTypeWebApi?>((AbsenceDayEvaluationTypeWebApi)dto.NewGroupAbsence.DayEvaluation);
        }

        /// <summary>
        /// For an edit, each ChangeBindingModel receives the new value first and the old value
        /// second. The staff group comes from the new absence, which in
        /// ChangeHistoryEntryForGroupAbsenceDto.Parse shares one group object with the old absence.
        /// </summary>
        private static void FillModelForEditedGroupAbsence(
            ChangeOfGroupAbsenceBindingModel bindingModel,
            ChangeHistoryEntryForGroupAbsenceDto dto)
        {
            // The type name is the same for old and new, as the DTO holds only one.
            bindingModel.StaffGroup.ImportDto(dto.NewGroupAbsence.StaffGroup, dto.StaffGroupTypeName);
            bindingModel.AbsenceCause = new ChangeBindingModel<AbsenceCauseOfChangeOfAbsenceBindingModel>(new AbsenceCauseOfChangeOfAbsenceBindingModel(dto.NewGroupAbsence.AbsenceCause), new AbsenceCauseOfChangeOfAbsenceBindingModel(dto.OldGroupAbsence.AbsenceCause));
            bindingModel.FirstDay = new ChangeBindingModel<DateTime?>(dto.NewGroupAbsence.FirstDayOfAbsence.DateTime, dto.OldGroupAbsence.FirstDayOfAbsence.DateTime);
            bindingModel.LastDay = new ChangeBindingModel<DateTime?>(dto.NewGroupAbsence.LastDayOfAbsence.DateTime, dto.OldGroupAbsence.LastDayOfAbsence.DateTime);
            bindingModel.CalculationTypeForAbsenceDuration = new ChangeBindingModel<CalculationForAbsenceDurationTypeWebApi?>((CalculationForAbsenceDurationTypeWebApi)dto.NewGroupAbsence.CalculationTypeForAbsenceDuration, (CalculationForAbsenceDurationTypeWebApi)dto.OldGroupAbsence.CalculationTypeForAbsenceDuration);
            bindingModel.FixedDurationValue = new ChangeBindingModel<TimeSpan?>(dto.NewGroupAbsence.FixedDurationValue, dto.OldGroupAbsence.FixedDurationValue);
            bindingModel.IsOnlyValidAtWorkingDays = new ChangeBindingModel<bool?>(dto.NewGroupAbsence.IsOnlyValidAtWorkingDays, dto.OldGroupAbsence.IsOnlyValidAtWorkingDays);
            bindingModel.DayEvaluation = new ChangeBindingModel<AbsenceDayEvaluationTypeWebApi?>((AbsenceDayEvaluationTypeWebApi)dto.NewGroupAbsence.DayEvaluation, (AbsenceDayEvaluationTypeWebApi)dto.OldGroupAbsence.DayEvaluation);
        }

        /// <summary>
        /// A deleted absence has only its before state, so all values, the staff group included,
        /// come from OldGroupAbsence, each as a single value.
        /// </summary>
        private static void FillModelForDeletedGroupAbsence(
            ChangeOfGroupAbsenceBindingModel bindingModel,
            ChangeHistoryEntryForGroupAbsenceDto dto)
        {
            bindingModel.StaffGroup.ImportDto(dto.OldGroupAbsence.StaffGroup, dto.StaffGroupTypeName);
            bindingModel.AbsenceCause = new ChangeBindingModel<AbsenceCauseOfChangeOfAbsenceBindingModel>(new AbsenceCauseOfChangeOfAbsenceBindingModel(dto.OldGroupAbsence.AbsenceCause));
            bindingModel.FirstDay = new ChangeBindingModel<DateTime?>(dto.OldGroupAbsence.FirstDayOfAbsence.DateTime);
            bindingModel.LastDay = new ChangeBindingModel<DateTime?>(dto.OldGroupAbsence.LastDayOfAbsence.DateTime);
            bindingModel.CalculationTypeForAbsenceDuration = new ChangeBindingModel<CalculationForAbsenceDurationTypeWebApi?>((CalculationForAbsenceDurationTypeWebApi)dto.OldGroupAbsence.CalculationTypeForAbsenceDuration);
            bindingModel.FixedDurationValue = new ChangeBindingModel<TimeSpan?>(dto.OldGroupAbsence.FixedDurationValue);
            bindingModel.IsOnlyValidAtWorkingDays = new ChangeBindingModel<bool?>(dto.OldGroupAbsence.IsOnlyValidAtWorkingDays);
            bindingModel.DayEvaluation = new ChangeBindingModel<AbsenceDayEvaluationTypeWebApi?>((AbsenceDayEvaluationTypeWebApi)dto.OldGroupAbsence.DayEvaluation);
        }

        /// <summary>
        /// Maps each of the three model change types to its group-absence Web API type and throws
        /// InvalidOperationException for any other value.
        /// </summary>
        private static ChangeTypeWebApi ConvertGroupAbsenceChangeTypeToChangeTypeWebApi(GroupAbsenceChangeType staffAbsenceChangeType)
        {
            switch (staffAbsenceChangeType)
            {
                case GroupAbsenceChangeType.Create:
                    return ChangeTypeWebApi.CreateGroupAbsence;
                case GroupAbsenceChangeType.Edit:
                    return ChangeTypeWebApi.EditGroupAbsence;
                case GroupAbsenceChangeType.Delete:
                    return ChangeTypeWebApi.DeleteGroupAbsence;
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
