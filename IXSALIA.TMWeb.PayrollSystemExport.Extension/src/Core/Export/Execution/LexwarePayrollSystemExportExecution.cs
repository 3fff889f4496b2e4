/*
 * Lexware variant of the base execution: it reports PayrollSystemType.Lexware and hands
 * composition and zip generation to the injected Lexware cores, passing the start parameters, user
 * id and cancellation token through unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.Composition.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Export.FileGeneration.Specific;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition.Specific.Lexware;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.StartParameters;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.Execution
{
    /// <summary>
    /// Runs a Lexware export.
    /// </summary>
    public class LexwarePayrollSystemExportExecution : BasePayrollSystemExportExecution<LexwareExportDto>
    {
        private readonly ILexwareExportCompositionCore exportCompositionCore;
        private readonly ILexwareExportFileGeneratorCore exportFileGeneratorCore;

        public LexwarePayrollSystemExportExecution(ILexwareExportCompositionCore exportCompositionCore, ILexwareExportFileGeneratorCore exportFileGeneratorCore)
        {
            this.exportCompositionCore = exportCompositionCore;
            this.exportFileGeneratorCore = exportFileGeneratorCore;
        }

        /// <summary>
        /// The executor matches this value against the requested payroll system with Single, so it
        /// must be unique among the registered executions.
        /// </summary>
        public override PayrollSystemType PayrollSystemType => PayrollSystemType.Lexware;

        protected override Task<LexwareExportDto> ComposeExportAsync(ExportStartParametersDto startParameters, CancellationToken cancellationToken)
        {
            // Runs inside the base ExecuteAsync with that run's token, so a Cancel on any Lexware
            // execution instance reaches the composition.
            return this.exportCompositionCore.PerformExportCompositionAsync(startParameters, cancellationToken);
        }

        protected override Task<UserDocumentDto> GenerateExportFileAsync(LexwareExportDto export, long userId, CancellationToken cancellationToken)
        {
            // Called by the base only for a Successful or PartiallySuccessful composition; the
            // stored document becomes ExportFile in the result.
            return this.exportFileGeneratorCore.GenerateExportFileAsync(export, userId, cancellationToken);
        }
    }
}
