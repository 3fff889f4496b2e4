using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific
{
    /// <summary>
    /// Core for exporting specific formatted files relating <see cref="LodasExportDto"/>.
    /// </summary>
    public interface ILodasExportFileGeneratorCore
    {
        /// <summary>
        /// Generates export file and displays it in the user pages.
        /// Look at <see cref="LodasExportGeneratorCore.GenerateExportFileAsync(LodasExportDto, long, CancellationToken)"/> for more information.
        /// </summary>
        Task<UserDocumentDto> GenerateExportFileAsync(LodasExportDto dalugExport, long userId, CancellationToken cancellationToken = default);
    }
}
