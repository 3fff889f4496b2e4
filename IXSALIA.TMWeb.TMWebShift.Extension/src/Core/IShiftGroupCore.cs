/*
 * Declares shift group operations scoped to a shift schedule. They list groups as minimal DTOs,
 * read, create, edit and delete single groups, set flags on minimal DTOs, and answer editability
 * and removability questions as ObjectManipulabilityDto. The interface is observable for batches
 * of ShiftGroupChangedEvent, each published as an IEnumerable.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Core
{
	/// <summary>
	/// CreateShiftGroupAsync is the only write here without a shiftScheduleId parameter, yet it
	/// documents ShiftScheduleNotFoundException, so the target schedule is taken from the create
	/// DTO. SetFlags is synchronous and returns nothing.
	/// </summary>
	public interface IShiftGroupCore : ITMWebObservable<IEnumerable<ShiftGroupChangedEvent>>
	{
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<IEnumerable<GetMinimumShiftGroupDto>> GetShiftGroupsAsync(long shiftScheduleId, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftGroupNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<GetShiftGroupDto> GetSingleShiftGroupAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftWorkTypeNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<GetShiftGroupDto> CreateShiftGroupAsync(CreateShiftGroupDto createDto, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftGroupNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<GetShiftGroupDto> EditShiftGroupAsync(long shiftScheduleId, EditShiftGroupDto editDto, CancellationToken cancellationToken = default);

		/// <exception cref="TMWebException.Shift.ShiftGroupNotFoundException" />
		/// <exception cref="TMWebException.Shift.ShiftScheduleNotFoundException" />
		/// <exception cref="System.OperationCanceledException" />
		Task<GetShiftGroupDto> DeleteShiftGroupAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default);

		/// <exception cref="System.OperationCanceledException" />
		void SetFlags(IEnumerable<GetMinimumShiftGroupDto> dtos);

		/// <exception cref="System.OperationCanceledException" />
		void SetFlags(GetMinimumShiftGroupDto dto);

		/// <summary>
		/// Editability and removability each come in a single-id form and a multi-id form. The
		/// multi-id form returns one ObjectManipulabilityDto for the whole set rather than a
		/// collection.
		/// </summary>
		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetShiftGroupEditabilityWithReasonsAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default);

		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetShiftGroupsEditabilityWithReasonsAsync(long shiftScheduleId, IEnumerable<long> shiftGroupIds, CancellationToken cancellationToken = default);

		/// <summary>
		/// Removability is asked separately from editability, so code that deletes a group should
		/// consult this query, not the editability one.
		/// </summary>
		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetShiftGroupRemovabilityWithReasonsAsync(long shiftScheduleId, long shiftGroupId, CancellationToken cancellationToken = default);

		Task<TMWebModel.ObjectManipulability.ObjectManipulabilityDto> GetShiftGroupsRemovabilityWithReasonsAsync(long shiftScheduleId, IEnumerable<long> shiftGroupIds, CancellationToken cancellationToken = default);
	}
}
