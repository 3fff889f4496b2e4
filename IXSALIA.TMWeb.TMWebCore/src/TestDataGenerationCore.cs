/*
 * Builds a diagnosis-data zip archive and saves it as a document owned by the requesting user. It
 * first gathers the backend connection string and the installation directory. These are combined
 * with the caller's settings into generator settings that name a temporary zip file, and the
 * generator writes the archive there. The user document core then stores the archive and removes
 * the temporary file. If the installation cannot be found, the lookup logs the problem and yields
 * null rather than failing the request.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Shared.DiagnosisData;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;
using IXSALIA.TMWeb.Shared.Installation;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel.TestData;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.TMWebCore;

public class TestDataGenerationCore : ITestDataGenerationCore
{
  private static readonly ILogger logger = LoggingFactory.CreateLogger<TestDataGenerationCore>();

  private readonly IUserDocumentCore userDocumentCore;
  private readonly IUserCore userCoreBase;
  private readonly ITestDataGenerationDataAccessor testDataGenerationDataAccessor;

  /// <summary>
  /// Created in the constructor rather than injected, so each instance has its own generator.
  /// </summary>
  private readonly ITMWebDiagnosisDataGenerator tmWebDiagnosisDataGenerator;

  public TestDataGenerationCore(
    IUserDocumentCore userDocumentCore,
    IUserCore userCoreBase,
    ITestDataGenerationDataAccessor testDataGenerationDataAccessor)
  {
    this.userDocumentCore = userDocumentCore;
    this.userCoreBase = userCoreBase;
    this.testDataGenerationDataAccessor = testDataGenerationDataAccessor;

    this.tmWebDiagnosisDataGenerator = new TMWebDiagnosisDataGenerator();
  }

  public async Task GenerateTestDataAsync(
    TestDataGenerationSettingsDto settings,
    CancellationToken cancellationToken = default)
  {
    CheckUtils.EnsureNotNull(settings);

    string sqlConnectionStringForBackendDatabase 
      = testDataGenerationDataAccessor.GetSqlConnectionStringForBackendDatabase();

    DirectoryInfo calvemexWebInstallationPath
      = ReadCalvemexWebInstallationPath();

    // System information is always included, while database samples and HTTP response logs follow
    // the caller's flags. The log date window runs from StartOfLogFiles to EndOfLogFiles.
    var diagnosisDataZipFileGenerationSettings
      = new DiagnosisDataZipFileGenerationSettingsDto
      {
        IsAddingDatabaseSample = settings.IsAddingDatabaseSample,
        IsAddingHttpResponseLogs = settings.IsAddingHttpResponseLogs,
        IsAddingSystemInformation = true,
        DateFilter = new DateFrame(firstDay: settings.StartOfLogFiles, lastDay: settings.EndOfLogFiles),
        BackendPath = new DirectoryInfo(path: settings.AppPath),
        SqlConnectionStringForBackendDatabase = sqlConnectionStringForBackendDatabase,
        ZipFilePath = new FileInfo(fileName: Path.GetTempFileName()),
        CalvemexWebInstallationPath = calvemexWebInstallationPath
      };

    // Because CancellationToken.None is passed, the caller's token does not stop archive
    // generation; it applies only to the later user lookup and document creation.
    await tmWebDiagnosisDataGenerator.GenerateDiagnosisDataZipFileAsync(
      diagnosisDataZipFileGenerationSettings,
      CancellationToken.None);

    // The creator is resolved from settings.UserId only after the archive has been written.
    var userDto =
      await userCoreBase.GetUserAsync(settings.UserId, cancellationToken);

    await userDocumentCore.CreateUserDocumentFromFileAsync(
      new UserDocumentDto
      {
        CreationDate = DateTimeOffset.Now,
        Creator = userDto,
        OriginalName = "Testdaten.zip",
        Type = UserDocumentType.ZipFileOfTestData
      },
      fileContentAsFile: diagnosisDataZipFileGenerationSettings.ZipFilePath, 
      isDeletingFileAfter: true,
      cancellationToken);
  }
    
  /// <summary>
  /// Any exception from the installation search is logged and turned into null, which is then
  /// passed on as CalvemexWebInstallationPath.
  /// </summary>
  private DirectoryInfo ReadCalvemexWebInstallationPath()
  {
    try
    {
      return CalveMexWebInstallationFinder.FindInstallation();
    }
    catch (Exception ex)
    {
      logger.Error("cannot find Calvemex Web installation", ex);
      return null;
    }
  }
}
