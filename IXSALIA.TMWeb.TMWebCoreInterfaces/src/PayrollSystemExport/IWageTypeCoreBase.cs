/*
 * Declares synchronous checks for whether a given absence cause id or premium definition id is
 * referenced by a wage type calculation template.
 */
namespace IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport
{
	public interface IWageTypeCoreBase
	{
		bool IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(
			long absenceCauseId);

		bool IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(
			long premiumDefinitionId);
	}
}
