/*
 * Working day validity states for the app, each with a display description: Valid takes the
 * implicit value 0, a missing contract 100 and a missing work schedule for the contract 200.
 */
using IXSALIA.Library.Utils.Security;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Model
{
    public enum WorkingDayValidityAppType
    {
        [FunctionDescribableEnum(Description = "Valid")]
        Valid,
        [FunctionDescribableEnum(Description = "Contract is not available")]
        ContractIsNotAvailable = 100,
        [FunctionDescribableEnum(Description = "Work schedule for contract is not available")]
        WorkScheduleForContractIsNotAvailable = 200,
    }
}
