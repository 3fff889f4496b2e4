/*
 * Receives the Dalug client number and tax consultant number from a web client and copies them
 * unchanged into a new DalugConfigurationDto.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Configuration;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.Configuration.Dalug
{
    [DataContract]
    public class SetDalugConfigurationBindingModel
    {
        [DataMember(Name = nameof(ClientNumber))]
        public int ClientNumber { get; set; }

        [DataMember(Name = nameof(TaxConsultantNumber))]
        public int TaxConsultantNumber { get; set; }

        /// <summary>
        /// Builds a fresh DTO on each call. A number missing from the request stays at its default
        /// 0 and is copied as 0.
        /// </summary>
        public DalugConfigurationDto ToDalugConfigurationDto()
        {
            return new DalugConfigurationDto
            {
                ClientNumber = ClientNumber,
                TaxConsultantNumber = TaxConsultantNumber
            };
        }
    }
}
