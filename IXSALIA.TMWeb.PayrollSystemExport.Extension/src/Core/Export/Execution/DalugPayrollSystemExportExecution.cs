/*
 * Dalug variant of the base execution: it reports PayrollSystemType.DatevLohnUndGehalt and hands
 * both steps to the injected Dalug cores, passing parameters, user id and token through unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Dalug;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution
{
    /// <summary>
    /// Runs a Dalug export.
    /// </summary>
    public class DalugPayrollSystemExportExecution : BasePayrollSystemExportExecution<DalugExportDto>
    {
        private readonly IDalugExportCompositionCore exportCompositionCore;
        private readonly IDalugExportFileGeneratorCore exportFileGeneratorCore;

        public DalugPayrollSystemExportExecution(IDalugExportCompositionCore exportCompositionCore, IDalugExportFileGeneratorCore exportFileGeneratorCore)
        {
            this.exportCompositionCore = exportCompositionCore;
            this.exportFileGeneratorCore = exportFileGeneratorCore;
        }

        /// <summary>
        /// The executor selects the execution whose type equals the requested one with Single, so
        /// no other execution may report this value.
        /// </summary>
        public override PayrollSystemType PayrollSystemType => PayrollSystemType.DatevLohnUndGehalt;

        protected override Task<DalugExportDto> ComposeExportAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken)
        {
            // Called by the base ExecuteAsync with the run's token, so Cancel on any Dalug
            // execution instance reaches the composition core.
            return this.exportCompositionCore.PerformExportCompositionAsync(startParameters, cancellationToken);
        }

        protected override Task<UserDocumentDto> GenerateExportFileAsync(DalugExportDto export, long userId, CancellationToken cancellationToken)
        {
            // Reached only when the composed export is Successful or PartiallySuccessful; the
            // returned document becomes the result's ExportFile.
            return this.exportFileGeneratorCore.GenerateExportFileAsync(export, userId, cancellationToken);
        }
    }
}
