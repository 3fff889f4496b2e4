namespace IXSALIA.TMWeb.TMWebEvaluation.Extension
{
    using IXSALIA.TMWeb.TMWebModel.User.UserRight;
    using IXSALIA.TMWeb.TMWebUtils;

    public static partial class StartupExtension
    {
        /// <summary>
        /// Makes the rights of the evaluation module usable: the working-day list, the staff data export and the
        /// evaluation exports.
        /// </summary>
        private static void UpdateUsableEntities()
        {
            UsableEntities.UsableRights.UnionWith(new[]
            {
                UserRightType.SeeWorkingDayList, UserRightType.ExportStaffData, UserRightType.PerformEvaluationExport
            });
        }
    }
}
