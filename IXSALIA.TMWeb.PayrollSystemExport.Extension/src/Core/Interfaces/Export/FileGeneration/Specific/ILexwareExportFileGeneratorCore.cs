using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific
{
    /// <summary>
    /// Core for exporting specific formatted files relating <see cref="LexwareExportDto"/>.
    /// </summary>
    public interface ILexwareExportFileGeneratorCore
    {
        /// <summary>
        /// Generates export file and displays it in the user pages.
        /// Look at <see cref="LexwareExportGeneratorCore.GenerateExportFileAsync(LexwareExportDto, long, CancellationToken)"/> for more information.
        /// </summary>
        Task<UserDocumentDto> GenerateExportFileAsync(LexwareExportDto lexwareExport, long userId, CancellationToken cancellationToken = default);
    }
}
