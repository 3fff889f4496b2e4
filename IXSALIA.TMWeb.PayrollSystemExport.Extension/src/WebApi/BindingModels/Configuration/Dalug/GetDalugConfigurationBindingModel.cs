/*
 * Carries the Dalug client number and tax consultant number out to web clients, read from a
 * DalugConfigurationDto. Each DataMember name equals its property name.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration.Dalug
{
    [DataContract]
    public class GetDalugConfigurationBindingModel
    {
        public GetDalugConfigurationBindingModel()
        {
        }

        /// <summary>
        /// Without a configuration the model keeps its defaults.
        /// </summary>
        public GetDalugConfigurationBindingModel(DalugConfigurationDto configuration)
        {
            // A null configuration leaves both numbers at their int default of 0 rather than
            // failing.
            if (configuration == null)
            {
                return;
            }

            ClientNumber = configuration.ClientNumber;
            TaxConsultantNumber = configuration.TaxConsultantNumber;
        }

        [DataMember(Name = nameof(ClientNumber))]
        public int ClientNumber { get; set; }

        [DataMember(Name = nameof(TaxConsultantNumber))]
        public int TaxConsultantNumber { get; set; }
    }
}
