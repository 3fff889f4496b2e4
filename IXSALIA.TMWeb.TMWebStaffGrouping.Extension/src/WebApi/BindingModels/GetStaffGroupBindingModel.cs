/*
 * Turns a staff group, its optional type and a date into the flat shape the web API returns. Parse
 * creates an instance and hands it to Fill, which is generic so derived binding models can run the
 * same copying on their own instances. The date only matters for the higher ranked group, which is
 * read from the group's history for that day.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels
{
    using Itenso.TimePeriod;

    using IXSALIA.Library.Utils.Common;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;

    /// <summary>
    /// Binding model of a staff group with its type and its higher ranked group on a date.
    /// </summary>
    public class GetStaffGroupBindingModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public long Number { get; set; }

        public string EMail { get; set; }

        public string Comment { get; set; }

        public bool IsActive { get; set; }

        public GetStaffGroupTypeBindingModel StaffGroupType { get; set; }

        public long? HigherRankedStaffGroupId { get; set; }

        public static GetStaffGroupBindingModel Parse(StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, Date date) =>
            Fill(new GetStaffGroupBindingModel(), staffGroup, staffGroupType, date);

        /// <summary>
        /// A null staff group throws through CheckUtils. A null type or a missing history does not
        /// throw; it only leaves StaffGroupType or HigherRankedStaffGroupId null.
        /// </summary>
        protected static T Fill<T>(T bindingModel, StaffGroupDto staffGroup, StaffGroupTypeDto staffGroupType, Date date) where T : GetStaffGroupBindingModel
        {
            CheckUtils.EnsureNotNull(staffGroup);

            bindingModel.Id = staffGroup.Id;
            bindingModel.Name = staffGroup.Name;
            bindingModel.Number = staffGroup.Number;
            bindingModel.EMail = staffGroup.EMail;
            bindingModel.Comment = staffGroup.Comment;
            bindingModel.IsActive = staffGroup.IsActive;
            bindingModel.StaffGroupType = staffGroupType == null ? null : GetStaffGroupTypeBindingModel.Parse(staffGroupType);
            bindingModel.HigherRankedStaffGroupId = staffGroup.HigherRankedStaffGroupHistory?.GetHigherRankedStaffGroup(date);
            return bindingModel;
        }
    }
}
