/*
 * Lists five kinds of employment contract, numbered 1 to 5, so 0 is not a defined member.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.Evaluation.StaffDataReport.MasterData
{
    public enum ContractType
    {
        FullTime = 1,
        PartTime = 2,
        Apprentice = 3,
        MarginalPartTime = 4,
        TemporaryAssistant = 5
    }
}
