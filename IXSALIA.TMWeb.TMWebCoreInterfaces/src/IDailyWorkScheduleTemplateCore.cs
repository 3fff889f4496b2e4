#nullable enable

namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    /// <summary>
    /// Represents an interface for <see cref="IDailyWorkScheduleTemplateCore"/> functions.
    ///</summary>
    public interface IDailyWorkScheduleTemplateCore
    {
        /// <summary>
        /// Creates a new <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object from a given <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object 
        /// asynchronously.
        /// </summary>
        /// <param name="dailyWorkScheduleTemplate"><see cref="DailyWorkScheduleTemplateDto"/> object to create a new <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object from.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        System.Threading.Tasks.Task<TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto> CreateDailyWorkScheduleTemplateAsync(
            TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate,
            System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves all existing <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> objects asynchronously.
        ///</summary>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto>> GetDailyWorkScheduleTemplatesAsync(
            System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the existing <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object based in ID 
        /// asynchronously.
        ///</summary>
        /// <param name="dailyWorkScheduleTemplateId">ID of <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object which is to be retrieved.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        System.Threading.Tasks.Task<TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto> GetDailyWorkScheduleTemplateAsync(
            long dailyWorkScheduleTemplateId,
            System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the default <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object.
        ///</summary>
        TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto GetDefaultDailyWorkScheduleTemplate();

        /// <summary>
        /// Modifies an existing <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object asynchronously.
        ///</summary>
        /// <param name="dailyWorkScheduleTemplate"><see cref="DailyWorkScheduleTemplateDto"/> object to modify existing <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object from.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        System.Threading.Tasks.Task<TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto> EditDailyWorkScheduleTemplateAsync(
            TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate,
            System.Threading.CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes an existing <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object asynchronously.
        ///</summary>
        /// <param name="dailyWorkScheduleTemplateId">ID of <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object to delete.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        System.Threading.Tasks.Task<TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto> DeleteDailyWorkScheduleTemplateAsync(
            long dailyWorkScheduleTemplateId,
            System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Checks whether a <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object with the given ID exists asynchronously.
        ///</summary>
        /// <param name="dailyWorkScheduleId">ID of <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object.</param>
        /// <param name="cancellationToken">Optional. <see cref="System.Threading.CancellationToken"/> to use.</param>
        System.Threading.Tasks.Task<bool> IsDailyWorkScheduleTemplateExistingAsync(
            long dailyWorkScheduleId,
            System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the bad integrity details of the given <see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object.
        ///</summary>
        /// <param name="dailyWorkScheduleTemplate"><see cref="TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto"/> object to check.</param>
        System.Collections.Generic.IEnumerable<TMWebModel.Schedules.Day.BadIntegrityReasonOfDailyWorkScheduleType> GetBadIntegrityReasonsOfDailyWorkScheduleTemplate(
            TMWebModel.Schedules.Day.DailyWorkScheduleTemplateDto dailyWorkScheduleTemplate);
    }
}
