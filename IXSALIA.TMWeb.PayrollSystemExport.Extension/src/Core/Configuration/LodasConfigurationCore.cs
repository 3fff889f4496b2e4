/*
 * Checks a Lodas configuration before it is written and forwards reads and writes to the Lodas
 * configuration data accessor. SetConfiguration runs the range checks only for a non-null input,
 * then passes the same object, possibly null, to the accessor and returns the accessor's
 * GetLodasConfigurationDto.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Configuration;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Configuration;

public class LodasConfigurationCore : ILodasConfigurationCore
{
    /// <summary>
    /// Inclusive limits used by the validation below: client number 1..99999 and tax consultant
    /// number 1000..9999999.
    /// </summary>
    private const int clientNumberMin = 1;
    private const int clientNumberMax = 99999;
    private const int taxConsultantNumberMin = 1000;
    private const int taxConsultantNumberMax = 9999999;

    private readonly ILodasConfigurationDataAccessor lodasConfigurationDataAccessor;

    public LodasConfigurationCore(ILodasConfigurationDataAccessor lodasConfigurationDataAccessor)
    {
        this.lodasConfigurationDataAccessor = lodasConfigurationDataAccessor;
    }

    public GetLodasConfigurationDto GetConfiguration()
    {
        return lodasConfigurationDataAccessor.GetConfiguration();
    }

    public GetLodasConfigurationDto SetConfiguration(SetLodasConfigurationDto? configurationToSet)
    {
        // A null input skips validation entirely. A thrown LodasConfigurationInvalidException
        // stops the call before the accessor writes anything.
        if (configurationToSet != null)
        {
            ValidateLodasConfigurationToSet(configurationToSet);
        }
        
        return lodasConfigurationDataAccessor.SetConfiguration(configurationToSet);
    }

    /// <summary>
    /// Inclusive on both ends: with 1000 and 9999999, the value 999 fails, 1000 and 9999999 pass,
    /// and 10000000 fails.
    /// </summary>
    private static bool IsInRange(int min, int max, int value)
    {
        return value <= max && !(value < min);
    }

    private void ValidateLodasConfigurationToSet(SetLodasConfigurationDto configurationToSet)
    {
        // The checks run in order and throw on the first failure, with a message that names the
        // field, its value and both limits.
        if (!IsInRange(clientNumberMin, clientNumberMax, configurationToSet.ClientNumber))
        {
            throw new LodasConfigurationInvalidException($"{nameof(configurationToSet.ClientNumber)} (actual value: {configurationToSet.ClientNumber}) is not in range. Min: {clientNumberMin}; Max: {clientNumberMax}");
        }

        if (!IsInRange(taxConsultantNumberMin, taxConsultantNumberMax, configurationToSet.TaxConsultantNumber))
        {
            throw new LodasConfigurationInvalidException($"{nameof(configurationToSet.TaxConsultantNumber)} (actual value: {configurationToSet.TaxConsultantNumber}) is not in range. Min: {taxConsultantNumberMin}; Max: {taxConsultantNumberMax}");
        }
    }
}
