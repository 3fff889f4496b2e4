/*
 * Serializable pairing of a conversion result with an import result. IsNotFailed combines the two
 * so that a missing or failed part makes the whole outcome count as failed.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion;

namespace IXSALIA.TMWeb.TMWebModel.Import
{
    [Serializable]
    public class ImportWithConversionResultDto
    {
        public ImportWithConversionResultDto()
        {
        }

        public bool IsNotFailed
        {
            get
            {
                // A missing result counts as a failure, so both results must be set before their
                // own IsNotFailed flags are checked. For example, a conversion that is not Failed
                // paired with a null ImportResult still gives false.
                if (ConversionResult == null || ImportResult == null)
                {
                    return false;
                }
                return ConversionResult.IsNotFailed && ImportResult.IsNotFailed;
            }
        }

        public ImportResultDto ImportResult { get; set; }
        public ExportFileConversionResultDto ConversionResult { get; set; }
    }
}
