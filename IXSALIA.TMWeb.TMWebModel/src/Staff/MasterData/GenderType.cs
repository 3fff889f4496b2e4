namespace IXSALIA.TMWeb.TMWebModel.Staff.MasterData;

/// <summary>Describes the gender of a staff.</summary>
public enum GenderType
{
  /// <summary>
  /// No member is 0, so default(GenderType) is neither Male nor Female.
  /// </summary>
  Male = 1,
  Female = 2,
}
