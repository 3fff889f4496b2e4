using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific
{
    /// <summary>
    /// Core for exporting specific formatted files relating <see cref="DalugExportDto"/>.
    /// </summary>
    public interface IDalugExportFileGeneratorCore
    {
        /// <summary>
        /// Generates export file and displays it in the user pages.
        /// Look at <see cref="DalugExportGeneratorCore.GenerateExportFileAsync(DalugExportDto, long, CancellationToken)"/> for more information.
        /// </summary>
        Task<UserDocumentDto> GenerateExportFileAsync(DalugExportDto dalugExport, long userId, CancellationToken cancellationToken = default);
    }
}
