using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific
{
    /// <summary>
    /// Core for code generation export relating <see cref="DalugExportDto"/>.
    /// </summary>
    public interface IDalugExportCompositionCore
    {
        /// <summary>
        /// Asynchronous code generation export with given <paramref name="startParameters"/>.
        /// </summary>
        /// <param name="startParameters">The parameters to use for the code generation export.</param>
        /// <param name="cancellationToken">Is checked at the beginning of this method.</param>
        /// <returns>The code generation export.</returns>
        /// <exception cref="OperationCanceledException">Is thrown if operation is cancelled.</exception>
        Task<DalugExportDto> PerformExportCompositionAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken = default);
    }
}
