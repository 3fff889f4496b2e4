using System.ComponentModel.DataAnnotations;

namespace IXSALIA.TMWeb.TMWebEntityModel.RecoveryManagement
{
    /// <summary>
    /// A key-value entry the configuration tool writes so that the application can restore the
    /// predefined administrative user at its next start; the application removes the entries once
    /// read.
    /// </summary>
    public class Recovery
    {
        [Key]
        public long Id { get; set; }

        [StringLength(30)]
        public string Key { get; set; }

        [StringLength(120)]
        public string Value { get; set; }
    }
}
