using System.IO;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model
{
    /// <summary>
    /// A backend config file together with its masked name and content, ready to be put into the
    /// zip.
    /// </summary>
    public class ConfigurationFileDto
    {
        /// <summary>
        /// The original backend config file.
        /// </summary>
        public FileInfo OriginalFile { get; set; }

        /// <summary>
        /// The obfuscated file name.
        /// </summary>
        public string ObfuscatedConfigFileName { get; set; }

        /// <summary>
        /// The binary content with obfuscated values of the original config file.
        /// </summary>
        public byte[] BinaryObfuscatedContent { get; set; }
    }
}
