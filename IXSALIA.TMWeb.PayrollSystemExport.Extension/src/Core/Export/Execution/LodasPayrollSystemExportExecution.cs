/*
 * Lodas variant of the base execution: it reports PayrollSystemType.DatevLodas and delegates both
 * steps to the injected Lodas composition and file generator cores, forwarding the start
 * parameters, user id and token as given.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lodas;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution
{
    /// <summary>
    /// Runs a Lodas export.
    /// </summary>
    public class LodasPayrollSystemExportExecution : BasePayrollSystemExportExecution<LodasExportDto>
    {
        private readonly ILodasExportCompositionCore exportCompositionCore;
        private readonly ILodasExportFileGeneratorCore exportFileGeneratorCore;

        public LodasPayrollSystemExportExecution(ILodasExportCompositionCore exportCompositionCore, ILodasExportFileGeneratorCore exportFileGeneratorCore)
        {
            this.exportCompositionCore = exportCompositionCore;
            this.exportFileGeneratorCore = exportFileGeneratorCore;
        }

        /// <summary>
        /// This value is what the executor's Single lookup compares with the requested payroll
        /// system, so no other execution may report it.
        /// </summary>
        public override PayrollSystemType PayrollSystemType => PayrollSystemType.DatevLodas;

        protected override Task<LodasExportDto> ComposeExportAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken)
        {
            // The token comes from the base run, so Cancel on any Lodas execution instance reaches
            // this composition.
            return this.exportCompositionCore.PerformExportCompositionAsync(startParameters, cancellationToken);
        }

        protected override Task<UserDocumentDto> GenerateExportFileAsync(LodasExportDto export, long userId, CancellationToken cancellationToken)
        {
            // Called by the base only for a Successful or PartiallySuccessful composition; the
            // returned document is set as ExportFile of the result.
            return this.exportFileGeneratorCore.GenerateExportFileAsync(export, userId, cancellationToken);
        }
    }
}
