/*
 * Names two ways a premium base can be restricted during evaluation.
 */
namespace IXSALIA.TMWeb.TMWebModel.Premium.Evaluation;

public enum PremiumBaseAdjustmentType
{
  RestrictedToOvertimeOnHalfHoliday = 1,
  RestrictedToTotalTime = 2,
}
