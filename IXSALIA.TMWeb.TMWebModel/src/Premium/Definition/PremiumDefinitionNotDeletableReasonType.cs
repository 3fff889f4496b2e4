/*
 * Gives the reasons a premium definition cannot be deleted, numbered from 1.
 */
namespace IXSALIA.TMWeb.TMWebModel.Premium.Definition;

public enum PremiumDefinitionNotDeletableReasonType
{
  UsedInPremiumRegulation = 1,
  UsedInAnyCalculationTemplateOfWageType = 2,
}
