/*
 * Serves staff groups, staff group types and type hierarchies over the Web API under the
 * staff-group-admin prefix, mapping between binding models and the DTOs returned by the staff
 * group core. Most list endpoints load the staff list once and pass it, with a reference date, to
 * a shared builder. That builder resolves each group's leader, substitute and the higher-ranked
 * group valid on that date into a detailed model. Flag and hierarchy helpers enrich those models
 * further. Write endpoints map the body onto a DTO, call the core and turn a null result into a
 * 404 or 400 response.
 */
namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.Controller
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web.Http;

    using Core;

    using IXSALIA.Library.Utils.Common;

    using IXSALIA.TMWeb.TMWebApi.Authorization;
    using IXSALIA.TMWeb.TMWebApi.BindingModels;
    using IXSALIA.TMWeb.TMWebApi.BindingModels.Staff;
    using IXSALIA.TMWeb.TMWebApi.Controllers;
    using IXSALIA.TMWeb.TMWebApi.Features;

    using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;

    using IXSALIA.TMWeb.TMWebModel.Staff;

    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model;
    using IXSALIA.TMWeb.TMWebStaffGrouping.Extension.WebApi.BindingModels;

    using Itenso.TimePeriod;

    /// <summary>
    /// The class attribute requires an authenticated caller for every action, and many actions also
    /// name a required feature through VerifyFeature. View, edit and administration features appear
    /// on different actions, so check the attribute on each action before moving it.
    /// </summary>
    [RoutePrefix("api/staff-group-admin")]
    [Authorize]
    public class StaffGroupController : TMWebBaseController
    {
        #region Private Fields

        /// <summary>
        /// The three dependencies are held as Lazy wrappers, so each is created only on first
        /// access through its matching property. An action that never touches the feature handler
        /// never resolves it.
        /// </summary>
        private readonly Lazy<IStaffGroupCore> lazyStaffGroupCore;

        private readonly Lazy<IStaffCore> lazyStaffCore;

        private readonly Lazy<IFeatureHandler> lazyFeatureHandler;

        #endregion

        #region Private Properties

        private IStaffGroupCore StaffGroupCore => this.lazyStaffGroupCore.Value;

        private IStaffCore StaffCore => this.lazyStaffCore.Value;

        private IFeatureHandler FeatureHandler => this.lazyFeatureHandler.Value;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the lazy wrappers; nothing is resolved during construction.
        /// </summary>
        public StaffGroupController(Lazy<IStaffGroupCore> lazyStaffGroupCore, Lazy<IStaffCore> lazyStaffCore, Lazy<IFeatureHandler> lazyFeatureHandler)
        {
            this.lazyStaffGroupCore = lazyStaffGroupCore;
            this.lazyStaffCore = lazyStaffCore;
            this.lazyFeatureHandler = lazyFeatureHandler;
        }

        #endregion

        #region Public Methods and Operators

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group")]
        public async Task<IEnumerable<GetDetailedStaffGroupWithHierarchyBindingModel>> GetAllStaffGroupsAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The whole list goes to the hierarchy helper, which loads all staff once and fetches
            // each distinct type hierarchy once.
            var allStaffGroups = this.StaffGroupCore.GetAllStaffGroups();
            return await this.GenerateGetDetailedStaffGroupWithHierarchyBindingModelsAsync(allStaffGroups, cancellationToken);
        }

        /// <summary>
        /// Shares the GET group route with the action above; the isActive query parameter sets this
        /// action apart, with true reading active groups and false reading inactive ones.
        /// </summary>
        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group")]
        public async Task<IEnumerable<GetDetailedStaffGroupBindingModel>> GetStaffGroupsAsync([FromUri(Name = "isActive")]bool isActive, CancellationToken cancellationToken = default(CancellationToken))
        {
            IList<StaffGroupDto> staffGroups;

            if (isActive)
            {
                staffGroups = this.StaffGroupCore.GetStaffGroups();
            }
            else
            {
                staffGroups = this.StaffGroupCore.GetInactiveStaffGroups();
            }

            // Unlike the all-groups endpoint, no hierarchy is attached here; each model carries
            // the detailed fields plus the editable and deletable flags.
            return await this.GenerateBindingModelsForStaffGroupsWithFlagsAndFilteringForAccessRightsAsync<GetDetailedStaffGroupBindingModel>(staffGroups, cancellationToken);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group/{id}")]
        public async Task<GetDetailedStaffGroupWithHierarchyBindingModel> GetStaffGroupAsync([AccessResource(ResourceType.StaffGroup)]long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The AccessResource attribute ties the id to the staff group resource type. The group
            // is wrapped in a one-element sequence so the hierarchy helper can be reused, and
            // Single unwraps the one model it yields.
            var staffGroup = this.StaffGroupCore.GetStaffGroup(id);
            return (await this.GenerateGetDetailedStaffGroupWithHierarchyBindingModelsAsync(staffGroup.ToEnumerable(), cancellationToken)).Single();
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        [Route("group/{id}/possible-higher-ranked")]
        public async Task<IEnumerable<GetDetailedStaffGroupBindingModel>> GetAllPossibleHigherRankedStaffGroupsAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The existence check comes first, so an unknown id gives 404 instead of an empty
            // list.
            if (this.StaffGroupCore.GetStaffGroup(id) != null)
            {
                var result = new List<GetDetailedStaffGroupBindingModel>();

                var allStaffGroups = this.StaffGroupCore.GetAllPossibleHigherRankedStaffGroups(id);

                // Staff is loaded only when there are candidates, so a group with no possible
                // higher-ranked groups costs no staff query and returns an empty list.
                if (allStaffGroups != null && allStaffGroups.Any())
                {
                    var allStaffs = await this.StaffCore.GetStaffAsync(true, cancellationToken);

                    // Each candidate is built against the current local date, so the higher-ranked
                    // group shown for it is the one its history names for today.
                    result.AddRange(
                        allStaffGroups.Select(staffGroupDto => this.GenerateDetailedStaffGroupBindingModel<GetDetailedStaffGroupBindingModel>(staffGroupDto, allStaffs, new Date(DateTime.Now))));
                }

                return result;
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group/{id}/assigned-staff/year/{year}/month/{month}/day/{day}")]
        public async Task<GetActivedAndDeactivatedStaffWithoutSensitiveInformationBindingModel> GetAllAssignedStaffAsync(
            [Required][FromUri]long id,
            [Required][FromUri]int year,
            [Required][FromUri]int month,
            [Required][FromUri]int day,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The three route parts form the reference date for which the group's assignments are
            // read.
            var date = new Date(year, month, day);

            // The core's assignment result is wrapped directly; the third argument is null here,
            // while the id-only endpoint below passes true.
            return new GetActivedAndDeactivatedStaffWithoutSensitiveInformationBindingModel(await this.StaffGroupCore.GetAssignedStaffOfStaffGroupAsync(id, date, null, cancellationToken));
        }

        [Route("group/{staffGroupId}/assigned-staff/id")]
        public async Task<IEnumerable<long>> GetIdsOfAllAssignedStaffAsync(
            long staffGroupId,
            [Required][FromUri]int year,
            [Required][FromUri]int month,
            [Required][FromUri]int day,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var date = new Date(year, month, day);

            // Returns only staff ids for the date, passing true as the third argument where the
            // detailed endpoint above passes null.
            return await this.StaffGroupCore.GetIdsOfAssignedStaffOfStaffGroupAsync(staffGroupId, date, true, cancellationToken);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group/{id}/higher-ranked-groups")]
        public IList<GetStaffGroupAssignmentBindingModel> GetHistoryOfHigherRankedStaffGroups(long id)
        {
            // The group is read first, both to answer 404 for an unknown id and to take its Id for
            // the history query.
            var staffGroup = this.StaffGroupCore.GetStaffGroup(id);

            if (staffGroup != null)
            {
                var books = this.StaffGroupCore.GetHigherRankedStaffGroupHistory(staffGroup.Id);
                var result = new List<GetStaffGroupAssignmentBindingModel>();

                if (books.Any())
                {
                    foreach (var book in books)
                    {
                        // StaffGroupId is nullable, and a null or non-positive value fails this
                        // comparison. Such a book becomes an entry with no group and no type,
                        // keeping only its start date, so the result holds one entry per book, in
                        // book order.
                        if (book.StaffGroupId > 0)
                        {
                            // Each book with a positive group id costs two core lookups: the
                            // group, then its type.
                            var staffGroupOfTimeBook = this.StaffGroupCore.GetStaffGroup(book.StaffGroupId.GetValueOrDefault());
                            var staffGroupType = this.StaffGroupCore.GetStaffGroupType(staffGroupOfTimeBook.StaffGroupTypeId);
                            // The entry's date is the first date of the book's date frame, which
                            // is when that assignment begins.
                            result.Add(GetStaffGroupAssignmentBindingModel.Parse(staffGroupOfTimeBook, staffGroupType, book.DateFrame.FirstDate));
                        }
                        else
                        {
                            result.Add(GetStaffGroupAssignmentBindingModel.Parse(null, null, book.DateFrame.FirstDate));
                        }
                    }
                }

                return result;
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group/{staffGroupId}/implicit-staff-groups/year/{year}/month/{month}/day/{day}")]
        public async Task<IList<GetDetailedStaffGroupBindingModel>> GetAllImplicitStaffGroupsAsync(long staffGroupId, int year, int month, int day, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unlike most endpoints, the request date rather than the current date drives both the
            // core query and each model's reference date. new DateTime throws
            // ArgumentOutOfRangeException for an impossible date such as month 13.
            var dateTime = new DateTime(year, month, day);
            var staffGroups = this.StaffGroupCore.GetAllImplicitStaffGroups(staffGroupId, dateTime);
            // Staff is loaded once here and shared by every group's model, rather than looked up
            // per group.
            var allStaff = await this.StaffCore.GetStaffAsync(true, cancellationToken);

            return staffGroups.Select(staffGroupDto => this.GenerateDetailedStaffGroupBindingModel<GetDetailedStaffGroupBindingModel>(staffGroupDto, allStaff, new Date(dateTime)))
                .ToList();
        }

        /// <summary>
        /// Builds the flagged models, then attaches to each the hierarchy of its staff group type.
        /// The returned sequence is the same materialised list whose models were enriched in the
        /// loop, so the Hierarchy assignments are visible to the caller.
        /// </summary>
        private async Task<IEnumerable<GetDetailedStaffGroupWithHierarchyBindingModel>> GenerateGetDetailedStaffGroupWithHierarchyBindingModelsAsync(IEnumerable<StaffGroupDto> allStaffGroups, CancellationToken cancellationToken = default(CancellationToken))
        {
            var accessableStaffGroups = await this.GenerateBindingModelsForStaffGroupsWithFlagsAndFilteringForAccessRightsAsync<GetDetailedStaffGroupWithHierarchyBindingModel>(allStaffGroups, cancellationToken);

            // Caches hierarchies by type id; five groups spread over two types trigger two
            // hierarchy lookups rather than five.
            var hierarchies = new Dictionary<long, StaffGroupTypeHierarchyDto>();

            foreach (var staffGroup in accessableStaffGroups)
            {
                var staffGroupTypeId = staffGroup.StaffGroupType.Id;

                if (!hierarchies.ContainsKey(staffGroupTypeId))
                {
                    hierarchies[staffGroupTypeId] = this.StaffGroupCore.GetAssignedStaffGroupTypeHierarchy(staffGroupTypeId);
                }

                // The cached DTO is parsed anew for each model, so groups of the same type get
                // separate binding model instances of the same hierarchy.
                staffGroup.Hierarchy = GetStaffGroupTypeHierarchyBindingModel.Parse(hierarchies[staffGroupTypeId]);
            }

            return accessableStaffGroups;
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementEdit)]
        [Route("group/{id}")]
        public async Task<GetDetailedStaffGroupBindingModel> PutStaffGroupAsync([FromBody]PutStaffGroupBindingModel staffGroupBindingModel, long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Read-modify-write: the stored group is loaded and only these six fields are
            // overwritten, so stored fields absent from the PUT body, such as the type id or
            // higher-ranked history, keep their values.
            var staffGroup = this.StaffGroupCore.GetStaffGroup(id);

            staffGroup.Comment = staffGroupBindingModel.Comment;
            staffGroup.EMail = staffGroupBindingModel.EMail;
            staffGroup.LeadershipId = staffGroupBindingModel.LeadershipStaffId;
            staffGroup.Name = staffGroupBindingModel.Name;
            staffGroup.SubstituteId = staffGroupBindingModel.SubstituteStaffId;
            staffGroup.Number = staffGroupBindingModel.Number;

            // A null result from the update is reported as 404.
            var updatedStaffGroup = this.StaffGroupCore.UpdateStaffGroup(staffGroup);

            if (updatedStaffGroup != null)
            {
                // Uses the async builder, which fetches at most two staff records by id instead of
                // loading the whole staff list for this single group.
                return await this.GenerateDetailedStaffGroupBindingModelAsync(updatedStaffGroup, new Date(DateTime.Now), cancellationToken);
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementEdit)]
        [Route("group/{id}/is-active")]
        public async Task PutSetStaffGroupActivityAsync(long id, [FromBody]ValueBindingModel<bool> activity, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The body's boolean goes straight to the core with no existence check here, so the
            // outcome for an unknown id is decided by the core.
            await this.StaffGroupCore.SetStaffGroupActivityAsync(id, activity.Value, cancellationToken);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementEdit)]
        [Route("group/{staffGroupId}")]
        public async Task<GetStaffGroupBindingModel> DeleteStaffGroupAsync(long staffGroupId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null result from the core becomes 404; otherwise the returned group and its type
            // are mapped with the current date as reference date.
            var staffGroupAfterDeletion = await this.StaffGroupCore.DeleteStaffGroupAsync(staffGroupId, cancellationToken);

            if (staffGroupAfterDeletion != null)
            {
                var type = this.StaffGroupCore.GetStaffGroupType(staffGroupAfterDeletion.StaffGroupTypeId);

                return GetStaffGroupBindingModel.Parse(staffGroupAfterDeletion, type, new Date(DateTime.Now));
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementEdit)]
        [Route("group")]
        public GetStaffGroupBindingModel PostStaffGroup([FromBody]PostStaffGroupBindingModel staffGroup)
        {
            var staffGroupModel = PostStaffGroupBindingModel.Parse(staffGroup);

            // Here a null result yields 400, while the update and delete paths answer null with
            // 404.
            var createdStaffGroup = this.StaffGroupCore.CreateStaffGroup(staffGroupModel);

            if (createdStaffGroup != null)
            {
                var type = this.StaffGroupCore.GetStaffGroupType(createdStaffGroup.StaffGroupTypeId);

                return GetStaffGroupBindingModel.Parse(createdStaffGroup, type, new Date(DateTime.Now));
            }

            throw new HttpResponseException(HttpStatusCode.BadRequest);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementEdit)]
        [Route("group/{id}/higher-ranked-group")]
        public void PostHistoryOfHigherRankedStaffGroups([FromBody]IList<PostStaffGroupAssignmentBindingModel> higherRankedHistory, long id)
        {
            // Date validation runs before the existence check, so a body with an early start date
            // gets 400 even for an unknown group id. A null or empty body passes validation.
            if (IsTimeFrameCorrectlySet(higherRankedHistory))
            {
                if (this.StaffGroupCore.GetStaffGroup(id) != null)
                {
                    // The whole submitted list is converted in one ParseAsDto call and handed to
                    // the core together with the group id.
                    this.StaffGroupCore.SetHigherRankedStaffGroupHistory(id, PostStaffGroupAssignmentBindingModel.ParseAsDto(higherRankedHistory));
                    return;
                }

                throw new HttpResponseException(HttpStatusCode.NotFound);
            }

            throw new HttpResponseException(HttpStatusCode.BadRequest);
        }

        /// <summary>
        /// Returns all staff groups the current user has access to and for which the current user has the required permissions (<paramref name="featureType"/>).
        /// </summary>
        /// <param name="featureType">The required feature type.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>A list of staff groups.</returns>
        [Route("group/get-staff-groups-with-accessable-staff-for-feature")]
        public async Task<IList<GetStaffGroupWithoutSensibleInformationBindingModel>> PostGetAccessableStaffGroupsForFeatureAsync([FromBody][Required]FeatureTypeWebApi featureType, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The feature handler determines which groups the current user may access for the
            // requested feature, using the user id from the base controller.
            var minimumStaffGroups = await this.FeatureHandler.GetAccessableStaffGroupsForFeatureAsync(this.GetUserId(), featureType, cancellationToken);
            // Types are read once and searched in memory for each group, instead of one type
            // lookup per group.
            var staffGroupTypes = this.StaffGroupCore.GetStaffGroupTypes();

            // Single requires exactly one type per TypeId and throws InvalidOperationException if
            // a group's type is missing from the list or listed twice.
            return minimumStaffGroups.Select(staffGroup => new GetStaffGroupWithoutSensibleInformationBindingModel(staffGroup, staffGroupTypes.Single(staffGroupType => staffGroupType.Id == staffGroup.TypeId).Name)).ToList();
        }

        /// <summary>
        /// Produces one model per input group, in input order, each built against the current date
        /// and the staff list loaded once here. The generic parameter lets the hierarchy helper
        /// reuse this with a richer model type, which must derive from the detailed model and have
        /// a parameterless constructor.
        /// </summary>
        private async Task<IEnumerable<GetDetailedStaffGroupBindingModelT>> GenerateBindingModelsForStaffGroupsWithFlagsAndFilteringForAccessRightsAsync<GetDetailedStaffGroupBindingModelT>(IEnumerable<StaffGroupDto> staffGroups, CancellationToken cancellationToken = default(CancellationToken))
            where GetDetailedStaffGroupBindingModelT : GetDetailedStaffGroupBindingModel, new()
        {
            // Both flag lists are copies of the input taken before the loop, so each flag is true
            // whenever the model's Id matches one of the input group ids.
            var editableStaffGroups = staffGroups.ToList();
            var deletableStaffGroups = staffGroups.ToList();

            var allStaff = await this.StaffCore.GetStaffAsync(true, cancellationToken);

            IList<GetDetailedStaffGroupBindingModelT> bindingModels = new List<GetDetailedStaffGroupBindingModelT>();
            foreach (var staffGroup in staffGroups)
            {
                var accessableStaffGroupAsModel = this.GenerateDetailedStaffGroupBindingModel<GetDetailedStaffGroupBindingModelT>(staffGroup, allStaff, new Date(DateTime.Now));

                // Any scans the whole list for each group, so the cost grows with the square of
                // the group count: 100 groups mean up to 10,000 comparisons per flag.
                accessableStaffGroupAsModel.IsEditable = editableStaffGroups.Any(editableStaffGroup => editableStaffGroup.Id == accessableStaffGroupAsModel.Id);
                accessableStaffGroupAsModel.IsDeletable = deletableStaffGroups.Any(deletableStaffGroup => deletableStaffGroup.Id == accessableStaffGroupAsModel.Id);

                bindingModels.Add(accessableStaffGroupAsModel);
            }

            return bindingModels;
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group-type")]
        public IEnumerable<GetStaffGroupTypeBindingModel> GetAllStaffGroupTypesDetailed()
        {
            // Maps every type through the list overload of Parse, with no per-type lookups.
            return
                GetStaffGroupTypeBindingModel.Parse(this.StaffGroupCore.GetStaffGroupTypes());
        }

        /// <summary>
        /// Returns names only and carries no VerifyFeature attribute, so only the class-level
        /// Authorize applies.
        /// </summary>
        [Route("group-type/name")]
        public IList<GetStaffGroupTypeNameBindingModel> GetAllStaffGroupTypeNames()
        {
            return
                GetStaffGroupTypeNameBindingModel.Parse(this.StaffGroupCore.GetStaffGroupTypes());
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group-type/{id}")]
        public GetStaffGroupTypeBindingModel GetStaffGroupType(long id)
        {
            // A missing type becomes 404.
            var staffGroup = this.StaffGroupCore.GetStaffGroupType(id);

            if (staffGroup != null)
            {
                return GetStaffGroupTypeBindingModel.Parse(staffGroup);
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        [Route("group-type/{id}/group")]
        public async Task<IList<GetDetailedStaffGroupBindingModel>> GetAllStaffGroupsForTypeAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The type is checked first, so an unknown id yields 404, and its Id then selects the
            // groups of that type.
            var staffGroupType = this.StaffGroupCore.GetStaffGroupType(id);

            if (staffGroupType != null)
            {
                var result = new List<GetDetailedStaffGroupBindingModel>();
                var staffGroups = this.StaffGroupCore.GetAllStaffGroupsOfGroupType(staffGroupType.Id);

                // As in the higher-ranked candidates endpoint, staff is loaded only when there is
                // at least one group, otherwise the empty list is returned.
                if (staffGroups != null && staffGroups.Any())
                {
                    var staffs = await this.StaffCore.GetStaffAsync(true, cancellationToken);

                    result.AddRange(
                        staffGroups.Select(staffGroupDto => this.GenerateDetailedStaffGroupBindingModel<GetDetailedStaffGroupBindingModel>(staffGroupDto, staffs, new Date(DateTime.Now))));
                }

                return result;
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        [Route("group-type")]
        public GetStaffGroupTypeBindingModel PostStaffGroupType([FromBody]PostStaffGroupTypeBindingModel staffGroupTypeAsBindingModel)
        {
            var staffGroupType = PostStaffGroupTypeBindingModel.Parse(staffGroupTypeAsBindingModel);

            StaffGroupTypeDto createdStaffgroupType;
            // With a hierarchy id in the body, the type is created and assigned to that hierarchy
            // in one core call; without one, it is only created.
            if (staffGroupTypeAsBindingModel.StaffGroupTypeHierarchyId != null)
            {
                createdStaffgroupType = this.StaffGroupCore.CreateStaffGroupTypeAndAssignToHierarchy(staffGroupType, staffGroupTypeAsBindingModel.StaffGroupTypeHierarchyId.Value);
            }
            else
            {
                createdStaffgroupType = this.StaffGroupCore.CreateStaffGroupType(staffGroupType);
            }

            return GetStaffGroupTypeBindingModel.Parse(createdStaffgroupType);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        [Route("group-type/{id}")]
        public GetStaffGroupTypeBindingModel PutStaffGroupType([FromBody]PutStaffGroupTypeBindingModel staffGroupType, long id)
        {
            // Only the description and name come from the body; the type's other stored fields are
            // kept as loaded.
            var staffGroup = this.StaffGroupCore.GetStaffGroupType(id);

            staffGroup.Description = staffGroupType.Description;
            staffGroup.Name = staffGroupType.Name;

            var updatedStaffGroupType = this.StaffGroupCore.UpdateStaffGroupType(staffGroup);

            if (updatedStaffGroupType != null)
            {
                return GetStaffGroupTypeBindingModel.Parse(updatedStaffGroupType);
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        [Route("group-type/{staffGroupTypeId}")]
        public GetStaffGroupTypeBindingModel DeleteStaffGroupType(long staffGroupTypeId)
        {
            // A null result from the core becomes 404; otherwise the returned type is mapped and
            // sent back.
            var staffGroupTypeAfterDeletion = this.StaffGroupCore.DeleteStaffGroupType(staffGroupTypeId);

            if (staffGroupTypeAfterDeletion != null)
            {
                return GetStaffGroupTypeBindingModel.Parse(staffGroupTypeAfterDeletion);
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [Route("group-type/get-staff-group-types-without-hierarchy")]
        public IEnumerable<GetStaffGroupTypeBindingModel> GetGetStaffGroupTypesWithoutHierarchy()
        {
            return
                GetStaffGroupTypeBindingModel.Parse(this.StaffGroupCore.GetStaffGroupTypesWithoutHierarchy());
        }

        [Route("group-type/get-staff-group-types-with-hierarchy")]
        public IEnumerable<GetStaffGroupTypeWithHierarchyBindingModel> GetGetStaffGroupTypesWithHierarchy()
        {
            // Select is lazy, so each DTO is wrapped in its binding model while the response is
            // serialised.
            return
                this.StaffGroupCore.GetStaffGroupTypesWithHierarchy().Select(x => new GetStaffGroupTypeWithHierarchyBindingModel(x));
        }

        [Route("type-hierarchy/{id}")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        public GetStaffGroupTypeHierarchyBindingModel GetStaffGroupTypeHierarchy(long id)
        {
            var staffGroup = this.StaffGroupCore.GetStaffGroupTypeHierarchy(id);

            if (staffGroup != null)
            {
                return GetStaffGroupTypeHierarchyBindingModel.Parse(staffGroup);
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [Route("type-hierarchy")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        public IList<GetStaffGroupTypeHierarchyBindingModel> GetAllStaffGroupTypeHierarchies()
        {
            return
                GetStaffGroupTypeHierarchyBindingModel.Parse(this.StaffGroupCore.GetAllStaffGroupTypeHierachies());
        }

        [Route("type-hierarchy")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        public GetStaffGroupTypeHierarchyBindingModel PostStaffGroupTypeHierachy([FromBody]PostStaffGroupTypeHierarchyBindingModel staffGroupTypeHierarchy)
        {
            // The body converts itself to a DTO, and the core's created hierarchy is what gets
            // mapped back.
            var staffGroupAsModel = staffGroupTypeHierarchy.ToDto();

            return
                GetStaffGroupTypeHierarchyBindingModel.Parse(this.StaffGroupCore.CreateStaffGroupTypeHierarchy(staffGroupAsModel));
        }

        [Route("type-hierarchy/{id}")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        public GetStaffGroupTypeHierarchyBindingModel DeleteStaffGroupTypeHierarchy(long id)
        {
            // A null result from the deletion becomes 404; otherwise the returned hierarchy is
            // mapped and sent back.
            var staffGroupType = this.StaffGroupCore.DeleteStaffGroupTypeHierarchy(id);

            if (staffGroupType != null)
            {
                return GetStaffGroupTypeHierarchyBindingModel.Parse(staffGroupType);
            }

            throw new HttpResponseException(HttpStatusCode.NotFound);
        }

        [Route("type-hierarchy/{id}")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupAdministration)]
        public GetStaffGroupTypeHierarchyBindingModel PutStaffGroupTypeHierarchy([Required][FromBody]PutStaffGroupTypeHierarchyBindingModel staffGroupTypeHierarchy, long id)
        {
            // The route id is handed to ToDto, so the body itself does not need to carry the
            // hierarchy id.
            var modifyStaffGroupTypeHierarchyModel = staffGroupTypeHierarchy.ToDto(id);

            return
                GetStaffGroupTypeHierarchyBindingModel.Parse(this.StaffGroupCore.UpdateStaffGroupTypeHierarchy(modifyStaffGroupTypeHierarchyModel));
        }

        [Route("type-hierarchy/{id}/staff-groups")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        public async Task<IEnumerable<GetDetailedStaffGroupBindingModel>> GetStaffGroupsOfTypeHierarchyAsync(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The groups are mapped lazily, so each group's type and higher-ranked lookups run
            // while the response is serialised, after the staff list has been loaded.
            var staffGroups = this.StaffGroupCore.GetStaffGroupsOfGroupTypeHierarchy(id);
            var allStaff = await this.StaffCore.GetStaffAsync(true, cancellationToken);

            return
                staffGroups.Select(staffGroupDto => this.GenerateDetailedStaffGroupBindingModel<GetDetailedStaffGroupBindingModel>(staffGroupDto, allStaff, new Date(DateTime.Now)));
        }

        [Route("type-hierarchy/{id}/staff-group-types")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        public IList<GetStaffGroupTypeOfHierarchyBindingModel> GetAllStaffGroupTypesOfTypeHierarchy(long id)
        {
            var staffGroupTypesOfStaffGroupTypeHierarchy = this.StaffGroupCore.GetAllStaffGroupTypesOfGroupTypeHierarchy(id);

            if (staffGroupTypesOfStaffGroupTypeHierarchy.Any())
            {
                var result = staffGroupTypesOfStaffGroupTypeHierarchy.Select(GetStaffGroupTypeOfHierarchyBindingModel.Parse).ToList();

                // Two extra core queries per type decide whether it can be removed from the
                // hierarchy and whether its position can change; a hierarchy of four types costs
                // eight such queries.
                foreach (var staffGroupTypeOfStaffGroupTypeHierarchy in result)
                {
                    staffGroupTypeOfStaffGroupTypeHierarchy.AssignmentCanBeDeleted = this.StaffGroupCore.StaffGroupTypeCanBeRemovedFromHierarchy(staffGroupTypeOfStaffGroupTypeHierarchy.Id);
                    staffGroupTypeOfStaffGroupTypeHierarchy.AssignmentCanBeChanged = this.StaffGroupCore.StaffGroupTypePositionCanBeChangedInHierarchy(staffGroupTypeOfStaffGroupTypeHierarchy.Id);
                }

                return result;
            }

            // An empty hierarchy returns a new empty list rather than null.
            return new List<GetStaffGroupTypeOfHierarchyBindingModel>();
        }

        [Route("type-hierarchy/not-assigned-staff-group-types")]
        [VerifyFeature(FeatureTypeWebApi.StaffgroupManagementView)]
        public IEnumerable<GetStaffGroupTypeBindingModel> GetAllStaffGroupTypesNotInAnyHierarchy()
        {
            // A type counts as unassigned when no hierarchy's type id collection contains it. With
            // types 1, 2 and 3 and hierarchies holding {1, 2} and {2}, only type 3 is returned.
            var notAssignedTypes = new List<StaffGroupTypeDto>();
            // Hierarchies are read once before the loop, because every type is checked against all
            // of them.
            var allHierarchies = this.StaffGroupCore.GetAllStaffGroupTypeHierachies();

            foreach (var groupType in this.StaffGroupCore.GetStaffGroupTypes())
            {
                if (!allHierarchies.Any(hierarchyDto => hierarchyDto.StaffGroupTypeHierarchy.Contains(groupType.Id)))
                {
                    notAssignedTypes.Add(groupType);
                }
            }

            return GetStaffGroupTypeBindingModel.Parse(notAssignedTypes);
        }

        /// <summary>
        /// Builds one detailed model by fetching the type, leader and substitute individually.
        /// Leader and substitute are fetched only when their ids are positive, so a zero id leaves
        /// them null. The higher-ranked group is the one the group's history names for the given
        /// date, and its type is looked up only when that group exists and has a non-zero type id.
        /// </summary>
        private async Task<GetDetailedStaffGroupBindingModel> GenerateDetailedStaffGroupBindingModelAsync(StaffGroupDto staffGroup, Date date, CancellationToken cancellationToken = default(CancellationToken))
        {
            StaffDto leadership = null;
            StaffDto substitute = null;
            StaffGroupDto higherRanked = null;
            StaffGroupTypeDto higherRankedType = null;
            var staffGroupType = this.StaffGroupCore.GetStaffGroupType(staffGroup.StaffGroupTypeId);

            if (staffGroup.LeadershipId > 0)
            {
                leadership = await this.StaffCore.GetStaffAsync(staffGroup.LeadershipId, cancellationToken);
            }

            if (staffGroup.SubstituteId > 0)
            {
                substitute = await this.StaffCore.GetStaffAsync(staffGroup.SubstituteId, cancellationToken);
            }

            // When the history yields no id for the date, the higher-ranked group and its type
            // stay null in the model.
            var higherRankedStaffGroupId = staffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(date);
            if (higherRankedStaffGroupId.HasValue)
            {
                higherRanked = this.StaffGroupCore.GetStaffGroup(higherRankedStaffGroupId.Value);
                if (higherRanked != null && higherRanked.StaffGroupTypeId != 0)
                {
                    higherRankedType = this.StaffGroupCore.GetStaffGroupType(higherRanked.StaffGroupTypeId);
                }
            }

            return GetDetailedStaffGroupBindingModel.Parse(staffGroup, staffGroupType, leadership, substitute, higherRanked, higherRankedType, date, true, true);
        }

        /// <summary>
        /// Gives the same kind of model as the async builder, but looks up leader and substitute in
        /// a preloaded staff list, so list endpoints serve many groups with a single staff query.
        /// Ids are tested with != 0 here, against &gt; 0 in the async builder.
        /// </summary>
        private GetDetailedStaffGroupBindingModelT GenerateDetailedStaffGroupBindingModel<GetDetailedStaffGroupBindingModelT>(StaffGroupDto staffGroup, IEnumerable<StaffDto> allStaff, Date date)
            where GetDetailedStaffGroupBindingModelT : GetDetailedStaffGroupBindingModel, new()
        {
            StaffDto leadership = null;
            StaffDto substitute = null;
            StaffGroupDto higherRanked = null;
            StaffGroupTypeDto higherRankedType = null;
            var staffGroupType = this.StaffGroupCore.GetStaffGroupType(staffGroup.StaffGroupTypeId);

            if (staffGroup.LeadershipId != 0)
            {
                // Single throws InvalidOperationException if the leader id is absent from the
                // staff list or appears twice; the substitute lookup below follows the same rule.
                leadership = allStaff.Single(s => s.Id == staffGroup.LeadershipId);
            }

            if (staffGroup.SubstituteId != 0)
            {
                substitute = allStaff.Single(s => s.Id == staffGroup.SubstituteId);
            }

            // When the history yields no id for the date, the higher-ranked group and its type
            // stay null in the model.
            var higherRankedStaffGroupId = staffGroup.HigherRankedStaffGroupHistory.GetHigherRankedStaffGroup(date);
            if (higherRankedStaffGroupId.HasValue)
            {
                higherRanked = this.StaffGroupCore.GetStaffGroup(higherRankedStaffGroupId.Value);
                if (higherRanked != null && higherRanked.StaffGroupTypeId != 0)
                {
                    higherRankedType = this.StaffGroupCore.GetStaffGroupType(higherRanked.StaffGroupTypeId);
                }
            }

            // Parse is called with the generic model type, so callers receive the concrete subtype
            // they asked for.
            return GetDetailedStaffGroupBindingModel.Parse<GetDetailedStaffGroupBindingModelT>(staffGroup, staffGroupType, leadership, substitute, higherRanked, higherRankedType, date, true, true);
        }

        /// <summary>
        /// Accepts a null or empty list. Otherwise every assignment must start at or after the
        /// first day of year 1800, so a single start in year 1799 makes the whole list fail and the
        /// caller answers 400.
        /// </summary>
        private static bool IsTimeFrameCorrectlySet(IList<PostStaffGroupAssignmentBindingModel> models)
        {
            if (models != null && models.Any())
            {
                return models.All(assignment => assignment.Start >= new DateTime(1800, 1, 1));
            }

            return true;
        }

        #endregion
    }
}
