/*
 * Checks a Dalug configuration before it is stored and otherwise hands reads and writes straight
 * to the configuration data accessor. SetConfiguration tests the client number and the tax
 * consultant number against fixed inclusive ranges and throws DalugConfigurationInvalidException
 * on the first value out of range, so the accessor is reached only with a null DTO or with one
 * whose two numbers both passed.
 */
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Configuration;

public class DalugConfigurationCore : IDalugConfigurationCore
{
    /// <summary>
    /// Inclusive bounds: client numbers 1 through 99999 are accepted, and tax consultant numbers
    /// 1000 through 9999999.
    /// </summary>
    private const int clientNumberMin = 1;
    private const int clientNumberMax = 99999;
    private const int taxConsultantNumberMin = 1000;
    private const int taxConsultantNumberMax = 9999999;


    private readonly IDalugConfigurationDataAccessor dalugConfigurationDataAccessor;

    public DalugConfigurationCore(IDalugConfigurationDataAccessor dalugConfigurationDataAccessor)
    {
        this.dalugConfigurationDataAccessor = dalugConfigurationDataAccessor;
    }

    public DalugConfigurationDto GetConfiguration()
    {
        return dalugConfigurationDataAccessor.GetConfiguration();
    }

    public DalugConfigurationDto SetConfiguration(DalugConfigurationDto dalugConfigurationDto)
    {
        // A null DTO skips both range checks and goes to the accessor as is; what a null write
        // does is decided there.
        if (dalugConfigurationDto == null)
        {
            return dalugConfigurationDataAccessor.SetConfiguration(null!); 
        }

        // The client number is checked first, so when both numbers are bad only the client number
        // error is reported.
        if (!IsInRange(clientNumberMin, clientNumberMax, dalugConfigurationDto.ClientNumber))
        {
            throw new DalugConfigurationInvalidException($"{nameof(dalugConfigurationDto.ClientNumber)} (actual value: {dalugConfigurationDto.ClientNumber}) is not in range. Min: {clientNumberMin}; Max: {clientNumberMax}");
        }

        if (!IsInRange(taxConsultantNumberMin, taxConsultantNumberMax, dalugConfigurationDto.TaxConsultantNumber))
        {
            throw new DalugConfigurationInvalidException($"{nameof(dalugConfigurationDto.TaxConsultantNumber)} (actual value: {dalugConfigurationDto.TaxConsultantNumber}) is not in range. Min: {taxConsultantNumberMin}; Max: {taxConsultantNumberMax}");
        }

        return dalugConfigurationDataAccessor.SetConfiguration(dalugConfigurationDto);
    }

    /// <summary>
    /// True when min &lt;= value &lt;= max. With 1 and 99999, the values 1 and 99999 pass, while 0
    /// and 100000 fail.
    /// </summary>
    private static bool IsInRange(int min, int max, int value)
    {
        return (value <= max && !(value < min));
    }
}
