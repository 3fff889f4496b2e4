using System;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.Activation;

namespace IXSALIA.TMWeb.TMWebEntityModel.Activation
{
    /// <summary>
    /// One saved activation key; the latest by Date is the one in force.
    /// </summary>
    [Table("Activation")]
    public class ActivationEntity
    {
        public long Id { get; set; }

        public ActivationType Type { get; set; }

        public string ActivationData { get; set; }

        public DateTimeOffset Date { get; set; }
    }
}
