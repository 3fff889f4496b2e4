namespace IXSALIA.TMWeb.TMWebModel.Premium.Regulation;

/// <summary>
/// Names where a premium regulation comes from; None is 1, so a default 0 matches no member.
/// </summary>
public enum PremiumRegulationSourceType
{
  None = 1,
  CurrentGlobalEvaluationParameters = 2,
  Contract = 3,
  StaffMasterDataPremiumRegulation = 4,
  StaffMasterDataPremiumIndividualRegulation = 5,
}
