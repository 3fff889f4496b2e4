/*
 * Reads the stored Lodas client and tax consultant number from the configuration entity into a
 * DTO.
 */
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration.Lodas
{
    /// <summary>
    /// The stored client and tax consultant number for the Lodas export.
    /// </summary>
    public class GetLodasConfigurationDto
    {
        /// <summary>
        /// Both numbers stay 0 until they are set.
        /// </summary>
        public GetLodasConfigurationDto()
        {
        }

        /// <summary>
        /// Copies both numbers from the entity unchanged.
        /// </summary>
        public GetLodasConfigurationDto(LodasConfigurationEntity configurationEntity)
        {
            CheckUtils.EnsureNotNull(configurationEntity);

            ClientNumber = configurationEntity.ClientNumber;
            TaxConsultantNumber = configurationEntity.TaxConsultantNumber;
        }

        public int ClientNumber { get; set; }
        public int TaxConsultantNumber { get; set; }
    }
}
