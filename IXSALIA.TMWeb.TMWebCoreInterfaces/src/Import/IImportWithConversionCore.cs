/*
 * Imports from a raw export file stream. The caller supplies the converter as an
 * IExportFileConverterCore, along with import settings and a user id, and gets back a combined
 * import-with-conversion result.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import.Conversion;
using IXSALIA.TMWeb.TMWebModel.Import;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.Import
{
    public interface IImportWithConversionCore
    {
        Task<ImportWithConversionResultDto> ImportAsync(Stream exportFileAsStream, ImportSettingsDto importSettings, IExportFileConverterCore exportFileConverter, long userId, CancellationToken cancellationToken = default);
    }
}
