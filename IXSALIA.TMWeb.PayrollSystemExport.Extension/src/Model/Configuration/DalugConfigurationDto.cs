using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebEntityModel.PayrollSystemExport.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration
{
    /// <summary>
    /// The client and tax consultant number under which the Dalug export is made.
    /// </summary>
    public class DalugConfigurationDto
    {
        public DalugConfigurationDto()
        {
        }

        public DalugConfigurationDto(DalugConfigurationEntity configurationEntity)
        {
            CheckUtils.EnsureNotNull(configurationEntity);

            ClientNumber = configurationEntity.ClientNumber;
            TaxConsultantNumber = configurationEntity.TaxConsultantNumber;
        }

        public int ClientNumber { get; set; }
        public int TaxConsultantNumber { get; set; }
    }
}
