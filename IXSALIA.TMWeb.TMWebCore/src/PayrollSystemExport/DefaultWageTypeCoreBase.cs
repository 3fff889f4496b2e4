/*
 * Both wage-type usage checks return false for every absence cause or premium definition id, so
 * neither is ever reported as in use.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.PayrollSystemExport;

namespace IXSALIA.TMWeb.TMWebCore.PayrollSystemExport
{
    public class DefaultWageTypeCoreBase : IWageTypeCoreBase
    {
        public bool IsAbsenceCauseUsedInAnyCalculationTemplateOfWageType(long absenceCauseId) => false;

        public bool IsPremiumDefinitionUsedInAnyCalculationTemplateOfWageType(long premiumDefinitionId) => false;
    }
}
