using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType
{
    /// <summary>
    /// A wage type of a payroll system, whose external id is a <typeparamref name="TExternalId"/>.
    /// </summary>
    [DataContract]
    public abstract class GetWageTypeBindingModel<TExternalId>
    {
        [DataMember(Name = nameof(Id))]
        public long Id { get; set; }

        [DataMember(Name = nameof(Name))]
        public string Name { get; set; }

        [DataMember(Name = nameof(Kind))]
        public WageTypeKindWebApi Kind { get; set; }

        [DataMember(Name = nameof(ExternalId))]
        public TExternalId ExternalId { get; set; }

        [DataMember(Name = nameof(IsCalculationDefined))]
        public bool IsCalculationDefined { get; set; }
    }
}
