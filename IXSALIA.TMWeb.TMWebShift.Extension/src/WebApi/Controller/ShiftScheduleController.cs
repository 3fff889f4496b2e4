/*
 * Serves the HTTP endpoints under api/shift-schedules for shift schedules and the parts nested in
 * them: daily work schedules, daily shift schedules, shift sequence definitions and their
 * settings, and shift groups. Most actions follow one pattern: convert the request binding model
 * to a DTO, pass it with the route ids to one of the injected core services, and wrap the returned
 * DTO in a response binding model. The check-is-editable and check-is-deletable actions return the
 * core's manipulability result with its reasons. The two visualization actions compute results
 * here. The first works out, for each completely configured shift group and each date, which daily
 * shift schedule applies, including holiday deviations. The second reuses that result and adds the
 * staff assigned to each group on each date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebApi.Authorization;
using IXSALIA.TMWeb.TMWebApi.BindingModels;
using IXSALIA.TMWeb.TMWebApi.BindingModels.ObjectManipulability;
using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
using IXSALIA.TMWeb.TMWebApi.Controllers;
using IXSALIA.TMWeb.TMWebApi.Controllers.Utils;
using IXSALIA.TMWeb.TMWebApi.Features;
using IXSALIA.TMWeb.TMWebApi.Utils;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Holiday;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Shift;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift;
using IXSALIA.TMWeb.TMWebModel.Schedules.Shift.SequenceDefinition.Settings;
using IXSALIA.TMWeb.TMWebShift.Extension.Core;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group.Assignment;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.ContractAssignmentInfo;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.SequenceDefinition;
using IXSALIA.TMWeb.TMWebShift.Extension.WebApi.BindingModel.Schedule.Visualization;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebShift.Extension.WebApi.Controller
{
    /// <summary>
    /// Every action route is relative to this prefix, so the {id}, {idOfShiftSchedule} and
    /// {shiftScheduleId} tokens in the action routes all take the shift schedule id.
    /// </summary>
    [RoutePrefix("api/shift-schedules")]
    public class ShiftScheduleController : TMWebBaseController
    {
        /// <summary>
        /// Read-only core services set by the constructor; every action in this controller
        /// delegates its work to one or more of them.
        /// </summary>
        private readonly IShiftScheduleCore shiftScheduleCore;
        private readonly IShiftSequenceDefinitionCore shiftSequenceDefinitionCore;
        private readonly IShiftGroupCore shiftGroupCore;
        private readonly IShiftConfigurationEvaluationCore shiftConfigurationEvaluationCore;
        private readonly IShiftGroupAssignmentCore shiftGroupAssignmentCore;
        private readonly IStaffCore staffCore;
        private readonly IContractAnalysisCore contractAnalysisCore;
        private readonly IHolidayCore holidayCore;

        /// <summary>
        /// Each dependency is stored as given, with no null checks, so a missing service only fails
        /// when an action first uses it.
        /// </summary>
        public ShiftScheduleController(
            IShiftScheduleCore shiftScheduleCore,
            IShiftSequenceDefinitionCore shiftSequenceDefinitionCore,
            IShiftGroupCore shiftGroupCore,
            IShiftConfigurationEvaluationCore shiftConfigurationEvaluationCore,
            IShiftGroupAssignmentCore shiftGroupAssignmentCore,
            IStaffCore staffCore,
            IContractAnalysisCore contractAnalysisCore,
            IHolidayCore holidayCore)
        {
            this.shiftScheduleCore = shiftScheduleCore;
            this.shiftSequenceDefinitionCore = shiftSequenceDefinitionCore;
            this.shiftGroupCore = shiftGroupCore;
            this.shiftConfigurationEvaluationCore = shiftConfigurationEvaluationCore;
            this.shiftGroupAssignmentCore = shiftGroupAssignmentCore;
            this.staffCore = staffCore;
            this.contractAnalysisCore = contractAnalysisCore;
            this.holidayCore = holidayCore;
        }

        /// <summary>
        /// Gets a minimal list view of shift schedules (not containing the individual daily work and shift schedules and shift sequence definitions).
        /// </summary>
        [Route("")]
        [HttpGet]
        public async Task<IEnumerable<MinimalShiftScheduleBindingModel>> GetAllAsync(
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The call goes through IShiftScheduleCoreBase and returns minimal list items. ToList
            // materializes the projection so every DTO is wrapped once, before the response is
            // serialized.
            return
                (await ((IShiftScheduleCoreBase)shiftScheduleCore).GetAllAsync(
                    cancellationToken)).Select(dto =>
                    {
                        return new MinimalShiftScheduleBindingModel(dto);
                    }).ToList();
        }

        /// <summary>
        /// Gets the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<ShiftScheduleBindingModel> GetSingleAsync(
            [FromUri] long id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Awaits the core and wraps the DTO it returns; whatever the core does for an unknown
            // id reaches the caller unchanged.
            return new ShiftScheduleBindingModel(await shiftScheduleCore.GetSingleAsync(
                id,
                cancellationToken));
        }

        /// <summary>
        /// Creates a shift schedule.
        /// </summary>
        [Route("")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.CreateShiftScheduling)]
        public async Task<ShiftScheduleBindingModel> CreateAsync(
            [FromBody][AccessResource] CreateShiftScheduleBindingModel shiftScheduleToCreate,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rejects a missing body before ToDto is called on it, which would otherwise fail on a
            // null reference.
            CheckUtilsForAspNet.EnsureNotNull(shiftScheduleToCreate);

            // The binding model supplies its own conversion to the create DTO; the controller adds
            // no fields.
            var shiftScheduleToCreateDto = shiftScheduleToCreate.ToDto();

            var result = await shiftScheduleCore.CreateAsync(
                shiftScheduleToCreateDto,
                cancellationToken);

            // The response is built from what the core returns after creation, not from the
            // request body.
            return new ShiftScheduleBindingModel(result);
        }

        /// <summary>
        /// Deletes the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.DeleteShiftScheduling)]
        public async Task<ShiftScheduleBindingModel> DeleteShiftScheduleAsync(
            [FromUri] long id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the deleted schedule as the core reports it, wrapped in the same model as
            // the single get.
            return new ShiftScheduleBindingModel(await shiftScheduleCore.DeleteSingleAsync(
                id,
                cancellationToken));
        }

        /// <summary>
        /// Copies the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}/copy")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.CreateShiftScheduling)]
        public async Task<ShiftScheduleBindingModel> CopyShiftScheduleAsync(
            [FromUri] long id,
            [FromBody] CopyShiftScheduleBindingModel parameters,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before the route id is merged into it.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // The source schedule id comes from the route and is combined with the body's copy
            // parameters into one DTO.
            var copyShiftScheduleDto = parameters.ToCopyShiftScheduleDto(id);

            var result = await shiftScheduleCore.CopyShiftScheduleAsync(
                copyShiftScheduleDto,
                cancellationToken);

            // The response describes the schedule returned by the copy call, as produced by the
            // core.
            return new ShiftScheduleBindingModel(result);
        }

        /// <summary>
        /// Evaluates if the shift schedule specified by the given id can be removed.
        /// </summary>
        [Route("{id}/check-is-deletable")]
        public async Task<ObjectManipulabilityBindingModel> PostGetShiftScheduleRemovabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // FromUri(Name = "id") binds the {id} route token to shiftScheduleId. The core returns
            // whether removal is allowed together with its reasons.
            var dto = await shiftScheduleCore.GetShiftScheduleRemovabilityWithReasonsAsync(
                shiftScheduleId,
                cancellationToken);

            // The manipulability DTO is mapped directly into the response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Gets the contracts using the shift schedule specified by the given id.
        /// </summary>
        [HttpGet]
        [Route("{id}/assignment-info/contracts")]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftAssignments)]
        public async Task<IEnumerable<ContractAssignedToShiftScheduleBindingModel>> GetContractsUsingShiftScheduleAsync(
            [FromUri]long id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Each contract DTO from the core is wrapped and the list is materialized before it is
            // returned.
            return
                (await shiftScheduleCore.GetContractsUsingShiftScheduleAsync(
                    id,
                    cancellationToken)).Select(dto =>
                    {
                        return new ContractAssignedToShiftScheduleBindingModel(dto);
                    }).ToList();
        }

        /// <summary>
        /// Gets the staff members the shift schedule specified by the given id is assigned to via their contracts.
        /// </summary>
        [HttpGet]
        [Route("{id}/assignment-info/staff")]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftAssignments)]
        public async Task<IEnumerable<StaffAssignedToShiftScheduleViaContractBindingModel>> GetStaffWithAssignedShiftScheduleAsync(
            [FromUri]long id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passes null as the date, whereas the overload below passes a concrete date. Both
            // actions share this route, and Web API picks the overload whose year, month and day
            // query values are present. Parse turns the core's assignment info into the staff
            // rows.
            return StaffAssignedToShiftScheduleViaContractBindingModel.Parse(
                await shiftScheduleCore.GetShiftScheduleAssignmentInfoAsync(
                    id,
                    null,
                    cancellationToken));
        }

        /// <summary>
        /// Gets the staff members the shift schedule specified by the given id is assigned to via their contracts on the given date.
        /// </summary>
        [HttpGet]
        [Route("{id}/assignment-info/staff")]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftAssignments)]
        public async Task<IEnumerable<StaffAssignedToShiftScheduleViaContractBindingModel>> GetStaffWithAssignedShiftScheduleOnTargetDateAsync(
            [FromUri] long id,
            int year,
            YearMonth month,
            int day,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Builds the target date from the three query values, with the month given as a
            // YearMonth.
            var targetDate = HttpUtils.CreateDate(
                year, 
                month, 
                day);

            // Same core call as the overload above, but restricted to the built date.
            return StaffAssignedToShiftScheduleViaContractBindingModel.Parse(
                await shiftScheduleCore.GetShiftScheduleAssignmentInfoAsync(
                    id,
                    targetDate,
                    cancellationToken));
        }

        /// <summary>
        /// Gets the common information of the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}/common")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<GetCommonInformationOfShiftScheduleBindingModel> GetCommonInformationAsync(
            [FromUri] long id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reads only the common part of the schedule, with no nested daily schedules or
            // sequence definitions.
            return new GetCommonInformationOfShiftScheduleBindingModel(await shiftScheduleCore.GetCommonInformationOfSingle(
                id,
                cancellationToken));
        }

        /// <summary>
        /// Edits the common information of the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}/common")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetCommonInformationOfShiftScheduleBindingModel> EditCommonInformationAsync(
            [FromUri] long id,
            [FromBody] EditCommonInformationOfShiftScheduleBindingModel commonInformationToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(commonInformationToEdit);

            // The id is not part of this DTO; the core receives it as a separate argument.
            var commonInformationToEditDto = commonInformationToEdit.ToDto();

            // The response shows the common information as returned by the core after the edit.
            return new GetCommonInformationOfShiftScheduleBindingModel(await shiftScheduleCore.EditCommonInformationOfSingleAsync(
                id,
                commonInformationToEditDto,
                cancellationToken));
        }

        /// <summary>
        /// Creates a daily work schedule.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-work-schedules")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetDailyWorkScheduleOfShiftScheduleBindingModel> CreateDailyWorkScheduleAsync(
            [FromUri]long idOfShiftSchedule,
            [FromBody]PostDailyWorkScheduleOfShiftScheduleBindingModel dailyWorkSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(dailyWorkSchedule);

            // Unlike the daily shift schedule create, this ToDto also receives the shift schedule
            // id from the route.
            var dailyWorkScheduleOfShiftScheduleDto = dailyWorkSchedule.ToDto(idOfShiftSchedule);

            // The shift schedule id is passed again as a separate argument to the core.
            var result = await shiftScheduleCore.CreateDailyWorkScheduleAsync(
                idOfShiftSchedule,
                dailyWorkScheduleOfShiftScheduleDto,
                cancellationToken);

            // The response is the created daily work schedule as returned by the core.
            return new GetDailyWorkScheduleOfShiftScheduleBindingModel(result);
        }

        /// <summary>
        /// Gets all daily work schedules of the shift schedule specified by the given id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-work-schedules")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<IEnumerable<GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel>> GetAllDailyWorkSchedulesOfShiftScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Overview models are built for each daily work schedule and materialized with ToList.
            return
                (await shiftScheduleCore.GetAllDailyWorkSchedulesAsync(
                    idOfShiftSchedule,
                    cancellationToken)).Select(dto =>
                    {
                        return new GetDailyWorkScheduleOfShiftScheduleOverviewBindingModel(dto);
                    }).ToList();
        }

        /// <summary>
        /// Gets the daily work schedule (of the shift schedule specified by the given id) with the given daily work schedule id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-work-schedules/{idOfDailyWorkSchedule}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<GetDailyWorkScheduleOfShiftScheduleBindingModel> GetDailyWorkScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfDailyWorkSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both route ids go to the core, which resolves the daily work schedule within the
            // given shift schedule.
            return new GetDailyWorkScheduleOfShiftScheduleBindingModel(await shiftScheduleCore.GetDailyWorkScheduleAsync(
                idOfShiftSchedule,
                idOfDailyWorkSchedule,
                cancellationToken));
        }

        /// <summary>
        /// Edits the daily work schedule (of the shift schedule specified by the given id) with the given daily work schedule id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-work-schedules/{idOfDailyWorkSchedule}")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetDailyWorkScheduleOfShiftScheduleBindingModel> EditDailyWorkScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfDailyWorkSchedule,
            [FromBody] PutDailyWorkScheduleOfShiftScheduleBindingModel dailyWorkScheduleToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(dailyWorkScheduleToEdit);

            // Both ids come from the route, the daily work schedule id first and then the shift
            // schedule id, in the order ToDto expects them.
            var dailyWorkScheduleOfShiftScheduleDto = dailyWorkScheduleToEdit.ToDto(
                idOfDailyWorkSchedule, 
                idOfShiftSchedule);

            // The shift schedule id is passed both to ToDto and directly to the core.
            return new GetDailyWorkScheduleOfShiftScheduleBindingModel(await shiftScheduleCore.EditDailyWorkScheduleAsync(
                idOfShiftSchedule,
                dailyWorkScheduleOfShiftScheduleDto,
                cancellationToken));
        }

        /// <summary>
        /// Deletes the daily work schedule (of the shift schedule specified by the given id) with the given daily work schedule id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-work-schedules/{idOfDailyWorkSchedule}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetDailyWorkScheduleOfShiftScheduleBindingModel> DeleteDailyWorkScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfDailyWorkSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the deleted daily work schedule as the core reports it.
            return new GetDailyWorkScheduleOfShiftScheduleBindingModel(await shiftScheduleCore.DeleteDailyWorkScheduleAsync(
                idOfShiftSchedule,
                idOfDailyWorkSchedule,
                cancellationToken));
        }

        /// <summary>
        /// Evaluates if the daily work schedule (of the shift schedule specified by the given id) with the given daily work schedule id is editable.
        /// </summary>
        [Route("{id}/daily-work-schedules/{idOfDailyWorkSchedule}/check-is-editable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetDailyWorkScheduleEditabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long idOfDailyWorkSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The Required attribute sits on a value type, so the route segment itself must supply
            // the id. The core returns editability with its reasons.
            var dto = await shiftScheduleCore.GetDailyWorkScheduleEditabilityWithReasonsAsync(
                shiftScheduleId,
                idOfDailyWorkSchedule,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Evaluates if the daily work schedule (of the shift schedule specified by the given id) with the given daily work schedule id can be removed.
        /// </summary>
        [Route("{id}/daily-work-schedules/{idOfDailyWorkSchedule}/check-is-deletable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetDailyWorkScheduleRemovabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long idOfDailyWorkSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same pattern as the editability check, but asks whether removal is allowed.
            var dto = await shiftScheduleCore.GetDailyWorkScheduleRemovabilityWithReasonsAsync(
                shiftScheduleId,
                idOfDailyWorkSchedule,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Creates a daily shift schedule.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-shift-schedules")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetDailyShiftScheduleBindingModel> CreateDailyShiftScheduleAsync(
            [FromUri]long idOfShiftSchedule,
            [FromBody]PostDailyShiftScheduleBindingModel dailyShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(dailyShiftSchedule);

            // ToDto takes no id here; the shift schedule id reaches the core only as a separate
            // argument.
            var dailyShiftScheduleOfShiftScheduleDto = dailyShiftSchedule.ToDto();

            // The route id tells the core which shift schedule the new daily shift schedule
            // belongs to.
            var result = await shiftScheduleCore.CreateDailyShiftScheduleAsync(
                idOfShiftSchedule,
                dailyShiftScheduleOfShiftScheduleDto,
                cancellationToken);

            // The response is the created daily shift schedule as returned by the core.
            return new GetDailyShiftScheduleBindingModel(result);
        }

        /// <summary>
        /// Gets all daily shift schedules of the shift schedule specified by the given id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-shift-schedules")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<IEnumerable<GetDailyShiftScheduleOverviewBindingModel>> GetAllDailyShiftSchedulesOfShiftScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Overview models are built for each daily shift schedule and materialized with
            // ToList.
            return
                (await shiftScheduleCore.GetAllDailyShiftSchedulesAsync(
                    idOfShiftSchedule,
                    cancellationToken)).Select(dto =>
                    {
                        return new GetDailyShiftScheduleOverviewBindingModel(dto);
                    }).ToList();
        }

        /// <summary>
        /// Gets the daily shift schedule (of the shift schedule specified by the given id) with the given daily shift schedule id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-shift-schedules/{idOfDailyShiftSchedule}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<GetDailyShiftScheduleBindingModel> GetDailyShiftScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfDailyShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both route ids go to the core, which resolves the daily shift schedule within the
            // given shift schedule.
            return new GetDailyShiftScheduleBindingModel(await shiftScheduleCore.GetDailyShiftScheduleAsync(
                idOfShiftSchedule,
                idOfDailyShiftSchedule,
                cancellationToken));
        }

        /// <summary>
        /// Edits the daily shift schedule (of the shift schedule specified by the given id) with the given daily shift schedule id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-shift-schedules/{idOfDailyShiftSchedule}")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetDailyShiftScheduleBindingModel> EditDailyShiftScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfDailyShiftSchedule,
            [FromBody] PutDailyShiftScheduleBindingModel dailyWorkScheduleToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(dailyWorkScheduleToEdit);

            // Only the daily shift schedule id from the route goes into the DTO.
            var editDailyShiftScheduleDto = dailyWorkScheduleToEdit.ToDto(idOfDailyShiftSchedule);

            // The shift schedule id is passed separately alongside the edit DTO.
            return new GetDailyShiftScheduleBindingModel(await shiftScheduleCore.EditDailyShiftScheduleAsync(
                idOfShiftSchedule,
                editDailyShiftScheduleDto,
                cancellationToken));
        }

        /// <summary>
        /// Deletes the daily shift schedule (of the shift schedule specified by the given id) with the given daily shift schedule id.
        /// </summary>
        [Route("{idOfShiftSchedule}/daily-shift-schedules/{idOfDailyShiftSchedule}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetDailyShiftScheduleBindingModel> DeleteDailyShiftScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfDailyShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the deleted daily shift schedule as the core reports it.
            return new GetDailyShiftScheduleBindingModel(await shiftScheduleCore.DeleteDailyShiftScheduleAsync(
                idOfShiftSchedule,
                idOfDailyShiftSchedule,
                cancellationToken));
        }

        /// <summary>
        /// Evaluates if the daily shift schedule (of the shift schedule specified by the given id) with the given daily shift schedule id is editable.
        /// </summary>
        [Route("{id}/daily-shift-schedules/{idOfDailyShiftSchedule}/check-is-editable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetDailyShiftScheduleEditabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long idOfDailyShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Editability check with reasons for a daily shift schedule within the given shift
            // schedule.
            var dto = await shiftScheduleCore.GetDailyShiftScheduleEditabilityWithReasonsAsync(
                shiftScheduleId,
                idOfDailyShiftSchedule,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Evaluates if the daily shift schedule (of the shift schedule specified by the given id) with the given daily shift schedule id can be removed.
        /// </summary>
        [Route("{id}/daily-shift-schedules/{idOfDailyShiftSchedule}/check-is-deletable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetDailyShiftScheduleRemovabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long idOfDailyShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Removability check with reasons for a daily shift schedule within the given shift
            // schedule.
            var dto = await shiftScheduleCore.GetDailyShiftScheduleRemovabilityWithReasonsAsync(
                shiftScheduleId,
                idOfDailyShiftSchedule,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Creates a shift sequence definition.
        /// </summary>
        [Route("{idOfShiftSchedule}/shift-sequence-definitions")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetShiftSequenceDefinitionBindingModel> CreateShiftSequenceDefinitionAsync(
            [FromUri]long idOfShiftSchedule,
            [FromBody]PostShiftSequenceDefinitionBindingModel shiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(shiftSequenceDefinition);

            // ToDto takes no id; the owning shift schedule id is passed to the core separately.
            var shiftSequenceDefinitionDto = shiftSequenceDefinition.ToDto();

            // Sequence definitions are handled by their own core service rather than by the shift
            // schedule core.
            var result = await shiftSequenceDefinitionCore.CreateShiftSequenceDefinitionAsync(
                idOfShiftSchedule,
                shiftSequenceDefinitionDto,
                cancellationToken);

            // The response is the created definition as returned by the core.
            return new GetShiftSequenceDefinitionBindingModel(result);
        }

        /// <summary>
        /// Gets all shift sequence definitions of the shift schedule specified by the given id.
        /// </summary>
        [Route("{idOfShiftSchedule}/shift-sequence-definitions")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<IEnumerable<GetShiftSequenceDefinitionBindingModel>> GetAllShiftSequenceDefinitionsOfShiftScheduleAsync(
            [FromUri] long idOfShiftSchedule,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Each definition DTO is wrapped in the full get model, not an overview model, and the
            // list is materialized.
            return
                (await shiftSequenceDefinitionCore.GetAllShiftSequenceDefinitionsAsync(
                    idOfShiftSchedule,
                    cancellationToken)).Select(dto =>
                    {
                        return new GetShiftSequenceDefinitionBindingModel(dto);
                    }).ToList();
        }

        /// <summary>
        /// Gets the shift sequence definition (of the shift schedule specified by the given id) with the given shift sequence definition id.
        /// </summary>
        [Route("{idOfShiftSchedule}/shift-sequence-definitions/{idOfShiftSequenceDefinition}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<GetShiftSequenceDefinitionBindingModel> GetShiftSequenceDefinitionAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfShiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both route ids go to the sequence definition core, which resolves the definition
            // within the schedule.
            return new GetShiftSequenceDefinitionBindingModel(await shiftSequenceDefinitionCore.GetShiftSequenceDefinitionAsync(
                idOfShiftSchedule,
                idOfShiftSequenceDefinition,
                cancellationToken));
        }

        /// <summary>
        /// Edits the shift sequence definition (of the shift schedule specified by the given id) with the given shift sequence definition id.
        /// </summary>
        [Route("{idOfShiftSchedule}/shift-sequence-definitions/{idOfShiftSequenceDefinition}")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetShiftSequenceDefinitionBindingModel> EditShiftSequenceDefinitionAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfShiftSequenceDefinition,
            [FromBody] PutShiftSequenceDefinitionBindingModel shiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(shiftSequenceDefinition);

            // Only the definition id from the route goes into the DTO.
            var shiftSequenceDefinitionDto = shiftSequenceDefinition.ToDto(idOfShiftSequenceDefinition);

            // The shift schedule id is passed separately alongside the edit DTO.
            return new GetShiftSequenceDefinitionBindingModel(await shiftSequenceDefinitionCore.EditShiftSequenceDefinitionAsync(
                idOfShiftSchedule,
                shiftSequenceDefinitionDto,
                cancellationToken));
        }

        /// <summary>
        /// Deletes the shift sequence definition (of the shift schedule specified by the given id) with the given shift sequence definition id.
        /// </summary>
        [Route("{idOfShiftSchedule}/shift-sequence-definitions/{idOfShiftSequenceDefinition}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetShiftSequenceDefinitionBindingModel> DeleteShiftSequenceDefinitionAsync(
            [FromUri] long idOfShiftSchedule,
            [FromUri] long idOfShiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the deleted definition as the core reports it.
            return new GetShiftSequenceDefinitionBindingModel(await shiftSequenceDefinitionCore.DeleteShiftSequenceDefinitionAsync(
                idOfShiftSchedule,
                idOfShiftSequenceDefinition,
                cancellationToken));
        }

        /// <summary>
        /// Evaluates if the shift sequence definition (of the shift schedule specified by the given id) with the given shift sequence definition id is editable.
        /// </summary>
        [Route("{id}/shift-sequence-definitions/{idOfShiftSequenceDefinition}/check-is-editable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetShiftSequenceDefinitionEditabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long idOfShiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Editability check with reasons for a sequence definition within the given shift
            // schedule.
            var dto = await shiftSequenceDefinitionCore.GetShiftSequenceDefinitionEditabilityWithReasonsAsync(
                shiftScheduleId,
                idOfShiftSequenceDefinition,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Evaluates if the shift sequence definition (of the shift schedule specified by the given id) with the given shift sequence definition id can be removed.
        /// </summary>
        [Route("{id}/shift-sequence-definitions/{idOfShiftSequenceDefinition}/check-is-deletable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetShiftSequenceDefinitionRemovabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long idOfShiftSequenceDefinition,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Removability check with reasons for a sequence definition within the given shift
            // schedule.
            var dto = await shiftSequenceDefinitionCore.GetShiftSequenceDefinitionRemovabilityWithReasonsAsync(
                shiftScheduleId,
                idOfShiftSequenceDefinition,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Gets the settings of the shift sequence definitions of the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}/shift-sequence-definition-settings")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<GetShiftSequenceDefinitionSettingsBindingModel> GetSequenceDefinitionSettingsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Parse maps the settings DTO from the sequence definition core into the response
            // model.
            return GetShiftSequenceDefinitionSettingsBindingModel.Parse(
                await shiftSequenceDefinitionCore.GetShiftSequenceSettingsAsync(
                    shiftScheduleId,
                    cancellationToken));
        }

        /// <summary>
        /// Sets the settings of the shift sequence definitions of the shift schedule specified by the given id.
        /// </summary>
        [Route("{id}/shift-sequence-definition-settings")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetShiftSequenceDefinitionSettingsBindingModel> SetSequenceDefinitionSettingsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromBody] SetShiftSequenceDefinitionSettingsBindingModel settingsToSet,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before ToDto is called on it.
            CheckUtilsForAspNet.EnsureNotNull(settingsToSet);

            // The settings apply to the whole shift schedule, so no definition id is involved.
            var settingsToSetDto = settingsToSet.ToDto();

            // The response is parsed from the core's return value rather than echoing the request.
            return GetShiftSequenceDefinitionSettingsBindingModel.Parse(
                await shiftSequenceDefinitionCore.SetShiftSequenceSettingsAsync(
                    shiftScheduleId,
                    settingsToSetDto,
                    cancellationToken));
        }

        /// <summary>
        /// Evaluates if the shift sequence definition settings (of the shift schedule specified by the given id) are editable.
        /// </summary>
        [Route("{id}/shift-sequence-definition-settings/check-is-editable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetShiftSequenceDefinitionSettingsEditabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Checks only whether the settings of this schedule may be edited; there is no
            // matching removability check.
            var dto = await shiftSequenceDefinitionCore.GetShiftSequenceDefinitionSettingsEditabilityWithReasonsAsync(
                shiftScheduleId,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Gets a list with the start date of each shift group and sequence of the given shift schedule. 
        /// </summary>
        [Route("{shiftScheduleId}/groups")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<IEnumerable<GetMinimumShiftGroupBindingModel>> GetShiftGroupAsync(
            [FromUri] long shiftScheduleId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Select is given explicit type arguments for the DTO and the binding model; the
            // results are materialized with ToList.
            return
                (await shiftGroupCore.GetShiftGroupsAsync(
                    shiftScheduleId,
                    cancellationToken)).Select<GetMinimumShiftGroupDto, GetMinimumShiftGroupBindingModel>(dto =>
                    {
                        return new GetMinimumShiftGroupBindingModel(dto);
                    }).ToList();
        }

        /// <summary>
        /// Gets the shift group with the given shift group id of the given shift schedule.
        /// </summary>
        [Route("{shiftScheduleId}/groups/{shiftGroupId}")]
        [HttpGet]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduling)]
        public async Task<GetShiftGroupBindingModel> GetSingleShiftGroupAsync(
            [FromUri] long shiftScheduleId,
            [FromUri] long shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Groups are handled by the shift group core, which resolves the group within the
            // given schedule.
            return new GetShiftGroupBindingModel(await shiftGroupCore.GetSingleShiftGroupAsync(
                shiftScheduleId,
                shiftGroupId,
                cancellationToken));
        }

        /// <summary>
        /// Creates a new shift group for the given shift schedule.
        /// </summary>
        [Route("{shiftScheduleId}/groups")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.CreateShiftScheduling)]
        public async Task<GetShiftGroupBindingModel> CreateShiftGroupAsync(
            [FromUri] long shiftScheduleId,
            [FromBody] CreateShiftGroupBindingModel shiftGroupToCreate,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before it is converted.
            CheckUtilsForAspNet.EnsureNotNull(shiftGroupToCreate);

            // The route's shift schedule id is merged into the create DTO, so the core call below
            // takes no separate schedule id.
            var createShiftGroupDto = shiftGroupToCreate.ToCreateShiftGroupDto(shiftScheduleId);

            // The response is the created group as returned by the core.
            return new GetShiftGroupBindingModel(await shiftGroupCore.CreateShiftGroupAsync(
                createShiftGroupDto,
                cancellationToken));
        }

        /// <summary>
        /// Edits the shift group with the given shift group id for the given shift schedule.
        /// </summary>
        [Route("{shiftScheduleId}/groups/{shiftGroupId}")]
        [HttpPut]
        [VerifyFeature(FeatureTypeWebApi.EditShiftScheduling)]
        public async Task<GetShiftGroupBindingModel> EditShiftGroupAsync(
            [FromUri] long shiftScheduleId,
            [FromUri] long shiftGroupId,
            [FromBody] EditShiftGroupBindingModel shiftGroupToEdit,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before it is converted.
            CheckUtilsForAspNet.EnsureNotNull(shiftGroupToEdit);

            // Only the group id from the route goes into the DTO.
            var editShiftGroupDto = shiftGroupToEdit.ToEditShiftGroupDto(shiftGroupId);

            // The schedule id is passed separately alongside the edit DTO.
            return new GetShiftGroupBindingModel(await shiftGroupCore.EditShiftGroupAsync(
                shiftScheduleId,
                editShiftGroupDto,
                cancellationToken));
        }

        /// <summary>
        /// Deletes the shift group with the given shift group id for the given shift schedule.
        /// </summary>
        [Route("{shiftScheduleId}/groups/{shiftGroupId}")]
        [HttpDelete]
        [VerifyFeature(FeatureTypeWebApi.DeleteShiftScheduling)]
        public async Task<GetShiftGroupBindingModel> DeleteShiftGroupAsync(
            [FromUri] long shiftScheduleId,
            [FromUri] long shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns the deleted group as the core reports it.
            return new GetShiftGroupBindingModel(await shiftGroupCore.DeleteShiftGroupAsync(
                shiftScheduleId,
                shiftGroupId,
                cancellationToken));
        }

        /// <summary>
        /// Evaluates if the shift group with the given shift group id of the given shift schedule is editable.
        /// </summary>
        [Route("{id}/groups/{shiftGroupId}/check-is-editable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetShiftGroupEditabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Editability check with reasons for a group within the given shift schedule.
            var dto = await shiftGroupCore.GetShiftGroupEditabilityWithReasonsAsync(
                shiftScheduleId,
                shiftGroupId,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Evaluates if the shift group with the given shift group id of the given shift schedule can be removed.
        /// </summary>
        [Route("{id}/groups/{shiftGroupId}/check-is-deletable")]
        [HttpPost]
        public async Task<ObjectManipulabilityBindingModel> PostGetShiftGroupRemovabilityWithReasonsAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromUri][System.ComponentModel.DataAnnotations.Required] long shiftGroupId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Removability check with reasons for a group within the given shift schedule.
            var dto = await shiftGroupCore.GetShiftGroupRemovabilityWithReasonsAsync(
                shiftScheduleId,
                shiftGroupId,
                cancellationToken);

            // Mapped directly into the shared manipulability response model.
            return new ObjectManipulabilityBindingModel(dto);
        }

        /// <summary>
        /// Evaluates if the given shift schedule is assigned to given staff member, i.e., if it is assigned directly to the staff member or via its contract.
        /// </summary>
        [Route("{id}/is-assigned-to-staff")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.ViewShiftScheduleAssignmentToStaff)]
        public async Task<ResultBindingModel<bool>> IsShiftScheduleAssignedToStaffAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromBody][AccessResource] IsShiftScheduleAssignedToStaffParametersBindingModel parameters,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before StaffId is read from it.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Only StaffId is read from the body. The bool answer is wrapped in
            // ResultBindingModel, so it is returned inside an object rather than as a bare value.
            return new ResultBindingModel<bool>(await shiftScheduleCore.IsShiftScheduleAssignedToStaffAsync(
                shiftScheduleId, 
                parameters.StaffId, 
                cancellationToken));
        }

        /// <summary>
        /// Gets the data for the visualization of the given* shift schedule in daily shift schedule or* shift group manner of the given period. 
        /// Without staff assignment!
        /// </summary>
        [Route("{id}/get-data-for-visualization")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.VisualizeShiftScheduling)]
        public async Task<DataForShiftScheduleVisualizationBindingModel> GetDataForVisualizationAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromBody]GetDataForVisualizationParametersBindingModel parameters,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body before its Dates are read.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // The date range is converted once; the same frame drives the holiday lookup, the
            // per-date loop and the returned FirstDate and LastDate.
            IDateFrame dates = parameters.Dates.ToDateFrame();

            // The whole schedule is loaded once. Every later lookup of sequence definitions, daily
            // shift schedules and groups searches this in-memory DTO instead of calling the core
            // again.
            ShiftScheduleDto shiftSchedule = await shiftScheduleCore.GetSingleAsync(shiftScheduleId, cancellationToken);

            // When the schedule has no sequence definition settings, this is null, and the null is
            // still passed to the deviation calculation below.
            CalculationShiftSequenceDefinitionSettingsDto shiftSequenceDefinitionSettingsAsCalculationDto = shiftSchedule.ShiftSequenceDefinitionSettings?.ToCalculationDto();

            // Null when the settings, their holiday part or the region id is missing; the variable
            // holds a long? despite its name.
            long? holidayRegionIdAsString = shiftSequenceDefinitionSettingsAsCalculationDto?.Holidays?.HolidayRegionId;

            // Without a region no holidays are fetched and an empty sequence is used, so the
            // deviation step receives no holidays. With a region, the holidays for the whole
            // requested frame are loaded in one call rather than once per date.
            var holidaysForTargetPeriod = holidayRegionIdAsString == null 
                        ? Enumerable.Empty<TMWebModel.Holiday.HolidayDto>()
                        : await holidayCore.GetHolidaysAsync(
                            dates, 
                            holidayRegionIdAsString.Value, 
                            cancellationToken);

            // Collects one entry for each completely configured shift group, even a group that
            // ends up with no dates.
            var shiftGroupDatas = new List<ShiftGroupDataBindingModel>();

            // Groups that are not completely configured are left out of the result entirely.
            foreach (var shiftGroup in shiftSchedule.ShiftGroups.Where(
                dto => 
                    dto.IsCompletelyConfigured))
            {
                // Per-date results for the current group; it stays empty if the group's sequence
                // definition cannot be resolved.
                var shiftGroupDataForDate = new List<ShiftGroupDataForDateBindingModel>();

                // Iterates every day of the frame, but a date gets an entry only if the group's
                // sequence definition is found in the schedule.
                foreach (var date in dates)
                {
                    // Null when the group has no sequence definition; the group then ends up with
                    // an empty Dates list.
                    long? idOfAssignedShiftSequenceDefinition = shiftGroup.ShiftSequenceDefinition?.Id;

                    if (idOfAssignedShiftSequenceDefinition != null)
                    {
                        // Looked up in the loaded schedule. If the id matches none of its
                        // definitions, the date is skipped rather than reported with a null daily
                        // shift schedule.
                        var shiftSequenceDefinition = shiftSchedule.ShiftSequenceDefinitions.FirstOrDefault(
                            x =>
                                x.Id == idOfAssignedShiftSequenceDefinition.Value);

                        if (shiftSequenceDefinition != null)
                        {
                            // Orders the sequence items by Position and keeps only their daily
                            // shift schedule ids. For example, items at positions 2, 1 and 3 with
                            // ids 30, 10 and 20 give the list 10, 30, 20, which is the order
                            // passed to the evaluation core.
                            var shiftSequenceIds = shiftSequenceDefinition.ShiftSequence
                                .OrderBy(shiftSequenceItem => shiftSequenceItem.Position)
                                .Select(shiftSequenceItem => shiftSequenceItem.DailyShiftScheduleId)
                                .ToList();

                            // The evaluation core picks the id for this date from the ordered
                            // sequence and the group's start date. SequenceStartDate.Value throws
                            // if the start date is null, so this step relies on the group having
                            // one.
                            long? idOfAssignedDailyShiftSchedule = shiftConfigurationEvaluationCore.GetAssignedDailyShiftScheduleOfShiftSequence(
                                shiftSequence: shiftSequenceIds,
                                sequenceStartDate: shiftGroup.SequenceStartDate.Value,
                                relevantDate: date);

                            // If the evaluation returned null, no Id equals it, so the lookup
                            // yields null and the else branch runs.
                            var assignedDailyShiftSchedule = shiftSchedule.DailyShiftSchedules.FirstOrDefault(
                                    dailyShiftSchedule =>
                                        dailyShiftSchedule.Id == idOfAssignedDailyShiftSchedule);

                            // A deviation is evaluated only for a daily shift schedule that exists
                            // and has a booking time frame; otherwise the date is reported with no
                            // daily shift schedule.
                            if (assignedDailyShiftSchedule?.BookingTimeFrame != null)
                            {
                                // Places the booking time frame on the current date to get the
                                // concrete period of the regular shift.
                                var dailyShiftScheduleDateTimeFrame = assignedDailyShiftSchedule.BookingTimeFrame.ToTimeFrame(date);

                                // Given that period, the holidays and the settings, the core may
                                // return a different daily shift schedule id for this date.
                                long? deviantIdOfAssignedDailyShiftSchedule = shiftConfigurationEvaluationCore.GetDeviantAssignedDailyShiftSchedule(
                                    bookingTimePeriodOfRegularShift: dailyShiftScheduleDateTimeFrame,
                                    holidays: holidaysForTargetPeriod,
                                    shiftSequenceDefinitionSettings: shiftSequenceDefinitionSettingsAsCalculationDto);

                                // A null deviation keeps the regular id; only a non-null result
                                // replaces it.
                                if (deviantIdOfAssignedDailyShiftSchedule != null)
                                {
                                    idOfAssignedDailyShiftSchedule = deviantIdOfAssignedDailyShiftSchedule;
                                }
                            }
                            else
                            {
                                // Reported as null even when the sequence returned an id, as long
                                // as that id has no booking time frame or matches no daily shift
                                // schedule.
                                idOfAssignedDailyShiftSchedule = null;
                            }

                            // Each added entry carries the date and the chosen id, which may be
                            // null.
                            shiftGroupDataForDate.Add(
                                new ShiftGroupDataForDateBindingModel
                                {
                                    Date = new GetDateBindingModel(date),
                                    DailyShiftScheduleId = idOfAssignedDailyShiftSchedule
                                });
                        }
                    }
                }

                // The group entry is added after all dates are processed, even when its Dates list
                // is empty.
                shiftGroupDatas.Add(
                    new ShiftGroupDataBindingModel
                    {
                        ShiftGroup = new GetShiftGroupBindingModel(shiftGroup),
                        Dates = shiftGroupDataForDate
                    });
            }

            // DailyShiftSchedules lists only the completely configured ones, regardless of which
            // ids appear in the group dates.
            return new DataForShiftScheduleVisualizationBindingModel
            {
                ShiftScheduleId = shiftScheduleId,
                Dates = new GetDateFrameBindingModel
                {
                    FirstDate = new GetDateBindingModel(dates.FirstDate),
                    LastDate = new GetDateBindingModel(dates.LastDate)
                },
                DailyShiftSchedules = shiftSchedule.DailyShiftSchedules
                    .Where(dto => dto.IsCompletelyConfigured)
                    .Select(dto => new GetDailyShiftScheduleBindingModel(dto))
                    .ToList(),
                ShiftGroups = shiftGroupDatas
            };
        }

        /// <summary>
        /// Gets the data for the visualization of the given* shift schedule in daily shift schedule or* shift group manner of the given period. 
        /// With staff assignment!
        /// </summary>
        [Route("{id}/get-data-with-staff-assignment-for-visualization")]
        [HttpPost]
        [VerifyFeature(FeatureTypeWebApi.VisualizeShiftAssignments)]
        public async Task<DataWithStaffAssignmentForShiftScheduleVisualizationBindingModel> GetDataWithStaffAssignmentForVisualizationAsync(
            [FromUri(Name = "id")] long shiftScheduleId,
            [FromBody]GetDataForVisualizationParametersBindingModel parameters,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Guards the body here as well; the call below repeats the same check.
            CheckUtilsForAspNet.EnsureNotNull(parameters);

            // Reuses the computation without staff as the base. Its groups, dates and daily shift
            // schedule ids are copied into the result, and staff are added per date.
            var dataWithoutStaffAssignment = await GetDataForVisualizationAsync(
                shiftScheduleId, 
                parameters, 
                cancellationToken);

            // Converted again from the same parameters, so the date keys below come from the same
            // frame the call above used.
            var dates = parameters.Dates.ToDateFrame();

            // Loads the group assignments of all staff to this shift schedule within the same
            // frame.
            var shiftGroupAssignmentsForStaffAndForShiftSchedule = await shiftGroupAssignmentCore.GetShiftGroupAssignmentsForAllStaffAndSingleShiftScheduleAsync(
                shiftScheduleId,
                dates,
                cancellationToken);

            // Maps each staff id to a table from every date of the frame to the assigned group id,
            // which is null where the staff member has no group that day. For example, a three-day
            // frame gives every staff member three entries. ToDictionary throws if a staff id
            // appears twice, so each staff member must occur only once in the assignments.
            var staffShiftGroupAssignments = shiftGroupAssignmentsForStaffAndForShiftSchedule.ToDictionary<ShiftGroupAssignmentsForStaffAndShiftSchedule, long, Dictionary<Date, long?>>(
                    shiftGroupAssignments => shiftGroupAssignments.StaffId,
                    shiftGroupAssignments => dates.ToDictionary(
                        date => date, 
                        date => shiftGroupAssignments.GetIdOfAssignedShiftGroup(date)));

            // The same ids drive both the staff details lookup and the working day lookup.
            var staffIdsFromShiftGroupAssignments = shiftGroupAssignmentsForStaffAndForShiftSchedule
                .Select(shiftGroupAssignments => shiftGroupAssignments.StaffId)
                .ToList();

            // Loads the staff details for the Staff list of the response.
            var staffFromShiftGroupAssignments = await staffCore.GetStaffAsync(
                staffIdsFromShiftGroupAssignments,
                cancellationToken);

            // Working day definitions for these staff and dates supply the shift schedule each
            // staff member has through their contract on a given day.
            var workingDayDefinitions = await contractAnalysisCore.GetWorkingDayDefinitionsAsync(
                staffIdsFromShiftGroupAssignments,
                dates,
                cancellationToken);

            // The result groups, mirroring the groups of the data without staff.
            var shiftGroupDatas = new List<ShiftGroupDataWithAssinedStaffBindingModel>();

            // Walks the groups and dates produced above, so only dates that received an entry
            // there can show staff.
            foreach (var shiftGroupData in dataWithoutStaffAssignment.ShiftGroups)
            {
                // Dates of the current group, each extended with its assigned staff.
                var shiftGroupDataForDates = new List<ShiftGroupDataWithAssignedStaffForDateBindingModel>();

                foreach (var shiftGroupDataForDate in shiftGroupData.Dates)
                {
                    // Converts back to the date type used as the inner dictionary key; the indexer
                    // below throws KeyNotFoundException if this date is not among the frame's
                    // dates.
                    var date = shiftGroupDataForDate.Date.ToItensoDate();

                    // Staff assigned to this group on this date; the list is empty when nobody
                    // matches.
                    var assignedStaff = new List<StaffWithAssignmentInfoBindingModel>();

                    // Checks every staff member for every group and date, so the work grows with
                    // groups times dates times staff.
                    foreach (var staffId in staffShiftGroupAssignments.Keys)
                    {
                        var idOfAssignedShiftGroup = staffShiftGroupAssignments[staffId][date];

                        // A null assignment never equals the group id, so staff without a group
                        // that day are not listed.
                        if (idOfAssignedShiftGroup == shiftGroupData.ShiftGroup.Id)
                        {
                            // ShiftScheduleIdViaContract is the schedule id from the first working
                            // day definition for this staff member and date. It is null if there
                            // is no definition or the definition has no schedule, and it can
                            // differ from the schedule being visualized.
                            assignedStaff.Add(new StaffWithAssignmentInfoBindingModel
                            {
                                Id = staffId,
                                ShiftScheduleIdViaContract = workingDayDefinitions.Where(
                                    x => x.StaffId == staffId && x.Date == date)?.FirstOrDefault()?.ShiftSchedule?.Id
                            });
                        }
                    }

                    // Date and daily shift schedule id are taken unchanged from the data without
                    // staff.
                    shiftGroupDataForDates.Add(
                        new ShiftGroupDataWithAssignedStaffForDateBindingModel
                        {
                            Date = shiftGroupDataForDate.Date,
                            DailyShiftScheduleId = shiftGroupDataForDate.DailyShiftScheduleId,
                            AssignedStaff = assignedStaff
                        });
                }

                // The group model is reused from the data without staff rather than rebuilt.
                shiftGroupDatas.Add(
                    new ShiftGroupDataWithAssinedStaffBindingModel
                    {
                        ShiftGroup = shiftGroupData.ShiftGroup,
                        Dates = shiftGroupDataForDates
                    });
            }

            // Collects the distinct non-null contract schedule ids of all listed staff.
            // GetValueOrDefault never falls back here because nulls were filtered out first. For
            // example, contract ids 5, null, 5 and 7 give 5 and 7.
            var idsOfShiftSchedulesAssignedViaContract = shiftGroupDatas
                .SelectMany(
                    x =>
                        x.Dates)
                .SelectMany(
                    x =>
                        x.AssignedStaff)
                .Where(
                    assignedStaffWithInfo =>
                        assignedStaffWithInfo.ShiftScheduleIdViaContract.HasValue)
                .Select(
                    assignedStaffWithInfo =>
                        assignedStaffWithInfo.ShiftScheduleIdViaContract)
                .Select(
                    id =>
                        id.GetValueOrDefault(default))
                .Distinct();

            // Loads all schedules so the response can describe each schedule referenced through
            // contracts; they are filtered below.
            var shiftSchedules = await ((IShiftScheduleCoreBase)shiftScheduleCore).GetAllAsync(
                cancellationToken);

            // Staff is built from every staff member returned for the assignment ids, which can
            // include people listed under no group date. ShiftSchedules keeps only the schedules
            // whose id is among the contract ids collected above.
            return new DataWithStaffAssignmentForShiftScheduleVisualizationBindingModel
            {
                ShiftScheduleId = shiftScheduleId,
                Dates = dataWithoutStaffAssignment.Dates,
                DailyShiftSchedules = dataWithoutStaffAssignment.DailyShiftSchedules,
                Staff = staffFromShiftGroupAssignments.Select(staffDto => new MinimumStaffBindingModel(staffDto)).ToList(),
                ShiftGroups = shiftGroupDatas,
                ShiftSchedules = shiftSchedules
                .Where(
                    shiftSchedule =>
                        idsOfShiftSchedulesAssignedViaContract.Contains(shiftSchedule.Id))
                .Select(
                    shiftSchedule =>
                        new MinimalShiftScheduleBindingModel(shiftSchedule))
            };
        }
    }
}
