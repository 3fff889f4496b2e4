/*
 * Holds descriptive data for one certificate; every property except Subjects can only be set
 * inside its own assembly, while Subjects is publicly settable.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.ConfigurationTool.IisConfiguration.Configuration
{
    public class Certificate
    {
        public string Issuer { get; internal set; }
        public IEnumerable<byte> CertificateHash { get; internal set; }
        public string ExpiryDate { get; internal set; }
        public string Name { get; internal set; }
        public string CertificateStore { get; internal set; }
        public IEnumerable<string> Subjects { get; set; }
    }
}
