/*
 * Converts an export file stream into a conversion result DTO, synchronously and under the given
 * conversion settings.
 */
using IXSALIA.TMWeb.TMWebModel.Import.Conversion;
using System.IO;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Import.Conversion
{
    public interface IExportFileConverterCore
    {
        ExportFileConversionResultDto ConvertExportFile(Stream exportFileAsStream, ExportFileConversionSettingsDto conversionSettings);
    }
}
