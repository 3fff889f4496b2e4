/*
 * Chooses between evaluating a premium or its base, numbered from 1.
 */
namespace IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation.WageTypeComponent.PremiumDefinition;

public enum PremiumDefinitionComponentEvaluationType
{
  Premium = 1,
  PremiumBase = 2
}
