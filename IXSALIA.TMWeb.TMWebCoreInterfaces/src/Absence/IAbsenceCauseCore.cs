/*
 * Declares management of absence causes. It covers queries, creation of custom or default causes,
 * deletion, activation, editing, default colours, uniqueness checks for abbreviation and name, and
 * deletability and editability checks. The interface also inherits ITMWebObservable typed over
 * lists of AbsenceCauseChangedEvent, so change notifications come in batches rather than as single
 * events.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebModel.Absence;
using IXSALIA.TMWeb.TMWebModel.ObjectManipulability;
using IXSALIA.TMWeb.TMWebUtils;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Absence
{
	public interface IAbsenceCauseCore : ITMWebObservable<IList<AbsenceCauseChangedEvent>>
	{
		#region Absence cause

		/// <summary>
		/// isActive is a nullable bool that defaults to null, which gives callers a third option
		/// besides true and false.
		/// </summary>
		Task<IEnumerable<AbsenceCauseDto>> GetAbsenceCausesAsync(bool? isActive = null, CancellationToken cancellationToken = default(CancellationToken));
		Task<AbsenceCauseDto> GetAbsenceCauseAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		Task<AbsenceCauseDto> CreateCustomAbsenceCauseAsync(AbsenceCauseDto absenceCauseToCreate, CancellationToken cancellationToken = default(CancellationToken));
		/// <summary>
		/// Takes a sequence of CreateDefaultAbsenceCauseDto values rather than full AbsenceCauseDto
		/// values, and returns the created causes as a sequence.
		/// </summary>
		Task<IEnumerable<AbsenceCauseDto>> CreateDefaultAbsenceCausesAsync(IEnumerable<CreateDefaultAbsenceCauseDto> defaultAbsenceCausesToCreate, CancellationToken cancellationToken = default(CancellationToken));

		Task<AbsenceCauseDto> DeleteAbsenceCauseAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		Task<AbsenceCauseDto> SetAbsenceCauseStatusAsync(long absenceCauseId, bool active, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Takes only a DefaultValuesForAbsenceDto and an id. EditAbsenceCauseAsync, by contrast,
		/// takes a whole edited AbsenceCauseDto.
		/// </summary>
		Task<AbsenceCauseDto> SetAlwaysChangeableValuesOfAbsenceCauseAsync(long absenceCauseId, DefaultValuesForAbsenceDto defaultValuesForAbsence, CancellationToken cancellationToken = default(CancellationToken));

		Task<AbsenceCauseDto> EditAbsenceCauseAsync(AbsenceCauseDto absenceCauseWithEditedValues, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// The deletability and full-editability checks each have two overloads: one takes an id
		/// and the other an AbsenceCauseDto.
		/// </summary>
		Task<bool> IsAbsenceCauseDeletableAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsAbsenceCauseDeletableAsync(AbsenceCauseDto absenceCause, CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsAbsenceCauseFullyEditableAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsAbsenceCauseFullyEditableAsync(AbsenceCauseDto absenceCause, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// excludedAbsenceCause defaults to 0 here. The name check below has no default, so callers
		/// must pass that id there.
		/// </summary>
		Task<bool> IsAbbreviationForAbsenceCauseAlreadyUsedAsync(string abbreviation, long excludedAbsenceCause = 0, CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsNameForAbsenceCauseAlreadyUsedAsync(string name, long excludedAbsenceCause, CancellationToken cancellationToken = default(CancellationToken));

		Task RestoreDefaultColorsOfAbsenceCausesAsync(CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Returns a System.Drawing.Color for one cause id, separately from
		/// RestoreDefaultColorsOfAbsenceCausesAsync, which acts on all causes and returns no value.
		/// </summary>
		Task<Color> GetDefaultColorForAbsenceCauseAsync(long id, CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// Gibt nur die nicht aktiven Vorgabedaten zurück, falls es zu den Vorgabedaten nicht mehr existierende Abwesenheitsgründe gibt
		/// </summary>
		Task<IEnumerable<AbsenceCauseDefinitionDto>> GetUnusedDefaultAbsenceCausesAsync(CancellationToken cancellationToken = default(CancellationToken));

		Task<bool> IsAnyAbsenceCauseExistingAsync(CancellationToken cancellationToken = default(CancellationToken));

		/// <summary>
		/// This is the only synchronous member. It returns an ObjectManipulabilityDto that carries
		/// reasons rather than a plain bool.
		/// </summary>
		ObjectManipulabilityDto GetAbsenceCauseRemovabilityWithReasons(long absenceCauseId);
		
		#endregion
	}
}
