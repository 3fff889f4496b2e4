namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

/// <summary>
/// Describes the types of contract a <see cref="T:IXSALIA.TMWeb.TMWebModel.Interfaces.Staff.ISimpleStaff">staff</see> can have.
/// </summary>
public enum ContractType
{
  /// <summary>
  /// Values start at 1, so the default value of this type names no contract type.
  /// </summary>
  FullTime = 1,
  PartTime = 2,
  Apprentice = 3,
  MarginalPartTime = 4,
  TemporaryAssistant = 5,
}
