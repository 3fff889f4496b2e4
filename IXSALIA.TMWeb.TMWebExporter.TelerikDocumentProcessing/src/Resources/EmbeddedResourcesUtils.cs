/*
 * Reads a file embedded in the executing assembly by joining a fixed namespace prefix with the
 * given file name. GetAsStream wraps the bytes from GetAsBytes in a new MemoryStream.
 */
using IXSALIA.Library.Utils.Common;
using System.IO;
using System.Reflection;

namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Resources
{
    static class EmbeddedResourcesUtils
    {
        /// <summary>
        /// Prepended to the file name to form the manifest resource name that
        /// GetManifestResourceStream looks up.
        /// </summary>
        private const string resourceNamespacePrefix = "IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Resources.Embedded.";

        public static byte[] GetAsBytes(string fileName)
        {
            CheckUtils.EnsureNotNull(fileName);

            string resourceKey = resourceNamespacePrefix + fileName;

            using (Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceKey))
            {
                using (BinaryReader binaryReader = new BinaryReader(imageStream))
                {
                    return binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
                }
            }
        }

        public static Stream GetAsStream(string fileName)
        {
            return new MemoryStream(GetAsBytes(fileName));
        }
    }
}
