/*
 * Abstract base for conversion results. Subclasses supply a Validity value, and IsNotFailed
 * reduces it to a flag.
 */
using Newtonsoft.Json;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion
{
    public abstract class ExportFileConversionResultDto
    {
        public abstract ConversionValidityType Validity { get; }

        public bool IsNotFailed
        {
            get
            {
                // Only Failed gives false, so every other validity value, including any added
                // later, counts as not failed.
                if (Validity == ConversionValidityType.Failed)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Newtonsoft leaves this property out of JSON output, so a serialized result carries no
        /// import data.
        /// </summary>
        [JsonIgnore]
        public ImportDataDto ImportData { get; set; }
    }
}
