/*
 * Imports data from an exported file stream. It checks the import settings, lets the supplied
 * converter turn the stream into import data, runs the regular import through IImportCore, and
 * returns both the conversion result and the import result. It then starts a background task,
 * without awaiting it, that stores the combined result as a JSON user document created by the
 * given user. If validation, conversion or import throws, the exception reaches the caller and no
 * document task is started.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Import.Conversion;
using IXSALIA.TMWeb.TMWebDependencyResolving;
using IXSALIA.TMWeb.TMWebException.Import;
using IXSALIA.TMWeb.TMWebModel.Import;
using IXSALIA.TMWeb.TMWebModel.Import.Conversion;
using IXSALIA.TMWeb.TMWebModel.Leave;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebCore.Import
{
	public class ImportWithConversionCore : IImportWithConversionCore
	{
		private static readonly ILogger logger = LoggingFactory.CreateLogger<ImportWithConversionCore>();

		private readonly IImportCore imporeCore;

		public ImportWithConversionCore(IImportCore imporeCore) {
			this.imporeCore = imporeCore;
		}

		/// <summary>
		/// userId is used only as the creator of the result document.
		/// </summary>
		public async Task<ImportWithConversionResultDto> ImportAsync(Stream exportFileAsStream, ImportSettingsDto importSettings, IExportFileConverterCore exportFileConverter,
		                                                             long userId, CancellationToken cancellationToken = default) {
			CheckUtils.EnsureNotNull(exportFileAsStream, importSettings, exportFileConverter);

			// Validation runs before the stream is read, so an invalid start month rejects the
			// call before anything is converted.
			VerifyImportSettings(importSettings);

			var exportFileConversionSettings = importSettings.ToExportFileConversionSettingsDto();

			var exportFileConversionResult =
				exportFileConverter.ConvertExportFile(exportFileAsStream, exportFileConversionSettings);
			var importResult =
				await imporeCore.ImportAsync(exportFileConversionResult.ImportData, importSettings, cancellationToken);

			var importWithConversionResult = new ImportWithConversionResultDto {
				                                                                   ConversionResult = exportFileConversionResult,
				                                                                   ImportResult = importResult
			                                                                   };

			// Started but not awaited, so the caller gets the result before the document exists.
			// The task resolves IUserDocumentCore from its own resolver, which is disposed when
			// the task ends, and passes CancellationToken.None so cancelling the request does not
			// stop the document from being written.
			DefaultTaskScheduler.StartNewAsync(async () => {
				                                   using (var dependencyResolver = DependencyResolving.GetResolver()) {
					                                   await CreateImportResultUserDocumentAsync(dependencyResolver.Resolve<IUserDocumentCore>(),
					                                                                             importWithConversionResult, userId,
					                                                                             CancellationToken.None);
				                                   }
			                                   },
			                                   "create import result user document");
			return importWithConversionResult;
		}

		/// <summary>
		/// Serializes the whole ImportWithConversionResultDto as indented JSON with enums written
		/// as their names. It UTF-8 encodes the text into a memory stream and stores it as an
		/// ImportLog document.
		/// </summary>
		public static async Task CreateImportResultUserDocumentAsync(IUserDocumentCore userDocumentCore, ImportWithConversionResultDto importResult, long creatorId,
		                                                             CancellationToken cancellationToken = default) {
			CheckUtils.EnsureNotNull(userDocumentCore, importResult);

			logger.Info($"user document for import result is generated (overall result: {importResult.IsNotFailed})");

			// Create document
			var jsonString = JsonConvert.SerializeObject(importResult,
			                                             Formatting.Indented, new StringEnumConverter());
			var documentData = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonString));

			// Only the creator's Id is set on the user object, and the creation time is the local
			// current time.
			var userDocument = new UserDocumentDto {
				                                       CreationDate = DateTimeOffset.Now,
				                                       Creator = new TMWebModel.User.UserDto {
					                                                                             Id = creatorId
				                                                                             },
				                                       OriginalName = "Importergebnis.json",
				                                       Type = UserDocumentType.ImportLog
			                                       };
			await userDocumentCore.CreateUserDocumentFromStreamAsync(userDocument, documentData, cancellationToken);
		}

		/// <summary>
		/// StartMonth must be present, and its first day must lie between the first day of the
		/// month one year before now and the first day of the month one year after now, both bounds
		/// included. For example, if today falls in June, June of last year through June of next
		/// year pass, while May of last year or July of next year throw
		/// ImportStartMonthIsInvalidException.
		/// </summary>
		private void VerifyImportSettings(ImportSettingsDto importSettings) {
			CheckUtils.EnsureNotNull(importSettings);

			if (importSettings.StartMonth == null) {
				throw new ArgumentNullException("importSettings.StartMonth");
			}

			// Local time is used, so the allowed window moves when the local month changes.
			DateTime currentDate = DateTime.Now;
			var startOfLastYear = new Month(currentDate.AddYears(-1));
			var endOfNextYear = new Month(currentDate.AddYears(1));

			if (importSettings.StartMonth.FirstDayStart < startOfLastYear.FirstDayStart ||
			    importSettings.StartMonth.FirstDayStart > endOfNextYear.FirstDayStart) {
				throw new ImportStartMonthIsInvalidException();
			}
		}
	}
}
