/*
 * Builds a zip archive in memory from the entries a subclass adds, then stores it through the user
 * document core as a document created by the given user. The stream and the archive are created
 * and disposed here; subclasses only fill the archive and name the document type.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Ionic.Zip;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Export.Composition;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel.User;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Export.FileGeneration
{
    /// <summary>
    /// Packs the entries of a payroll system's export into a zip file and stores it as a user document of the user.
    /// </summary>
    public abstract class BaseExportFileGeneratorCore<TExportDto> where TExportDto : PayrollSystemExportDto
    {
        private readonly IUserDocumentCore userDocumentCore;

        protected BaseExportFileGeneratorCore(IUserDocumentCore userDocumentCore)
        {
            this.userDocumentCore = userDocumentCore;
        }

        public async Task<UserDocumentDto> GenerateExportFileAsync(TExportDto exportData, long userId, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(exportData);

            // The whole zip is held in memory until the document core has consumed it.
            using (var zipFileContent = new MemoryStream())
            {
                using (var zipArchive = new ZipFile())
                {
                    // Subclasses add their entries and get the token; the base adds no entries of
                    // its own.
                    await AddSpecificEntriesToZipFileAsync(zipArchive, exportData, cancellationToken);
                    // Writes the finished archive into the stream before the ZipFile is disposed.
                    zipArchive.Save(zipFileContent);
                }

                // Save leaves the position at the end, so the stream is rewound to be read from
                // its start.
                zipFileContent.Position = 0;
                // The name is the document type, an underscore, a 14-digit local timestamp and
                // .zip; CreationDate and the name read the clock separately.
                var userDocument = new UserDocumentDto {
                    CreationDate = DateTimeOffset.Now,
                    Creator = new UserDto { Id = userId },
                    OriginalName = $"{GetUserDocumentTypeForExportFile()}_{DateTimeOffset.Now:yyyyMMddHHmmss}.zip",
                    Type = GetUserDocumentTypeForExportFile()
                };
                // Awaited inside the using block so the stream stays open until the document core
                // finishes reading it.
                return await userDocumentCore.CreateUserDocumentFromStreamAsync(userDocument, zipFileContent, cancellationToken);
            }
        }

        protected abstract Task AddSpecificEntriesToZipFileAsync(ZipFile zipArchive, TExportDto exportData, CancellationToken cancellationToken);

        protected abstract UserDocumentType GetUserDocumentTypeForExportFile();
    }
}
