/*
 * Builds the detailed read model of a staff group. Parse<T> first fills the inherited members
 * through Fill with the group, its type and the date. It then adds leadership, substitute and the
 * higher ranked group as nested models, each null when its input is null, and sets the two flags.
 * The method is generic so that subclasses with a public parameterless constructor, such as the
 * model with hierarchy, reuse the same filling and add their own members afterwards.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using Itenso.TimePeriod;

    using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
    using IXSALIA.TMWeb.TMWebModel.Staff;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// A staff group with its leadership, substitute and higher ranked group and whether it may be edited or deleted.
    /// </summary>
    public class GetDetailedStaffGroupBindingModel : GetStaffGroupBindingModel
    {
        public MinimumStaffBindingModel Leadership { get; set; }

        public MinimumStaffBindingModel Substitute { get; set; }

        public GetStaffGroupBindingModel HigherRankedStaffGroup { get; set; }

        public bool IsEditable { get; set; }

        public bool IsDeletable { get; set; }

        /// <summary>
        /// Shortcut for Parse&lt;T&gt; with T as this class itself.
        /// </summary>
        public static GetDetailedStaffGroupBindingModel Parse(StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, StaffDto leadership, StaffDto substitute,
                                                              StaffGroupDto higherRanked, StaffGroupTypeDto higherRankedType, Date date, bool isEditable, bool isDeletable) =>
            Parse<GetDetailedStaffGroupBindingModel>(staffGroup, staffGroupType, leadership, substitute, higherRanked, higherRankedType, date, isEditable, isDeletable);

        public static T Parse<T>(StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, StaffDto leadership, StaffDto substitute,
                                 StaffGroupDto higherRanked, StaffGroupTypeDto higherRankedType, Date date, bool isEditable, bool isDeletable)
            where T : GetDetailedStaffGroupBindingModel, new()
        {
            // Fill runs first, so the detailed members set afterwards are not affected by it.
            T bindingModel = Fill(new T(), staffGroup, staffGroupType, date);
            bindingModel.Leadership = leadership == null ? null : new MinimumStaffBindingModel(leadership);
            bindingModel.Substitute = substitute == null ? null : new MinimumStaffBindingModel(substitute);
            // The higher ranked group is built as a basic model, not a detailed one, so only one
            // level of the hierarchy is nested. Its type is passed separately and the same date is
            // used.
            bindingModel.HigherRankedStaffGroup = higherRanked == null ? null : GetStaffGroupBindingModel.Parse(higherRanked, higherRankedType, date);
            // Copied as given; this model does not derive either flag itself.
            bindingModel.IsEditable = isEditable;
            bindingModel.IsDeletable = isDeletable;
            return bindingModel;
        }
    }
}
