/*
 * Contract kinds numbered 0 to 8 with None as the default; the three apprentice years take 3, 4
 * and 5.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum Calvemex5ContractType
    {
        None = 0,

        FullTime = 1,

        PartTime = 2,

        ApprenticeYear1 = 3,

        ApprenticeYear2 = 4,

        ApprenticeYear3 = 5,

        MarginalPartTime = 6,

        TemporaryAssistant = 7,

        YoungPerson = 8,
    }
}
