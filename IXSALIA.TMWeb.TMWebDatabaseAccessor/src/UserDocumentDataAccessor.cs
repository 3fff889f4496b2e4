/*
 * Keeps user documents as database rows plus files on disk, and reads, creates, edits and deletes
 * them. Each stored file gets a fresh GUID name in one fixed folder under the common application
 * data directory, and its row records that name and the file's size. Creating writes the file
 * first, then inserts the row through CreateUserDocumentAsync, and removes the file again if the
 * insert throws. Reads load entities without change tracking, while edit and delete load tracked
 * entities so that SaveChangesAsync sees their changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebEntityModel.UserDocumentManagement;
using IXSALIA.TMWeb.TMWebException.UserDocument;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
    public class UserDocumentDataAccessor : BaseDataAccessor, IUserDocumentDataAccessor
    {
        public UserDocumentDataAccessor(TMWebEntities entities) : base(entities)
        {

        }
        /// <summary>
        /// The interval filter keeps documents created at or after Start and before End, so one
        /// created exactly at End belongs to the next interval. Each ApplyWhere is passed a flag
        /// that tells whether interval or userId has a value.
        /// </summary>
        public async Task<IEnumerable<UserDocumentDto>> GetUserDocumentsAsync(ITimeFrame interval = null, long? userId = null, CancellationToken cancellationToken = default)
        {
            var userDocuments = await Entities.ExtendedUserDocuments.AsNoTracking()
                .ApplyWhere(interval != null, x => x.CreationDate >= interval.Start && x.CreationDate < interval.End)
                .ApplyWhere(userId.HasValue, x => x.CreatorId == userId.Value)
                .ToListAsync(cancellationToken);
            // Mapping runs in memory after the query; Select is lazy, so ToDto runs again each
            // time the caller enumerates the result.
            return userDocuments.Select(x => x.ToDto());
        }
        public async Task<UserDocumentDto> GetUserDocumentAsync(long id, CancellationToken cancellationToken = default)
        {
            var resultingUserDocumentDto = (await GetUserDocumentEntityAsync(id, true, cancellationToken)).ToDto();
            return resultingUserDocumentDto;
        }
        public async Task<Stream> GetFileContentOfUserDocumentAsync(long userDocumentId, CancellationToken cancellationToken = default)
        {
            var userDocumentEntity = await GetUserDocumentEntityAsync(userDocumentId, true, cancellationToken);
            // The path is rebuilt from the stored FileName, so a row whose file is gone passes the
            // lookup but fails the existence check below.
            var fileInfo = GetFileInfoByFileNameInUserDocumentsDirectory(userDocumentEntity.FileName);
            if (!fileInfo.Exists)
            {
                throw new UserDocumentFileIsNotExistingException();
            }
            // The read-only stream goes to the caller, who must dispose it to release the file.
            var stream = fileInfo.OpenRead();
            return stream;
        }
        public async Task<UserDocumentDto> CreateUserDocumentFromStreamAsync(UserDocumentDto userDocumentToCreate, Stream fileContentAsStream, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(userDocumentToCreate, fileContentAsStream);
            // The file write and the row insert run inside a ReadCommitted transaction run by the
            // wrapper.
            var wrapper = GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted);
            return await wrapper.ExecuteWithTransactionAsync(async () =>
            {
                var fileName = GenerateFileName();
                var fileInfo = GetFileInfoByFileNameInUserDocumentsDirectory(fileName);
                // The file is written before the row exists because CreateUserDocumentAsync
                // refuses to insert without an existing file and reads its size from it.
                StreamUtils.WriteStreamToFile(fileInfo, fileContentAsStream);
                try
                {
                    var resultingUserDocumentDto = await CreateUserDocumentAsync(userDocumentToCreate, fileInfo, cancellationToken);
                    return resultingUserDocumentDto;
                }
                catch
                {
                    // Removes the file written above so that a failed insert leaves no file
                    // without a row; throw keeps the original exception for the caller and the
                    // wrapper.
                    if (fileInfo.Exists)
                    {
                        DeleteFileOfUserDocument(fileInfo);
                    }
                    throw;
                }
            });
        }
        public async Task<UserDocumentDto> CreateUserDocumentFromFileAsync(UserDocumentDto userDocumentToCreate, FileInfo fileContentAsFile, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(userDocumentToCreate, fileContentAsFile);
            var fileName = GenerateFileName();
            var fileInfo = GetFileInfoByFileNameInUserDocumentsDirectory(fileName);
            // Copies, so the caller's file stays in place; overwrite matters only if the generated
            // name already exists.
            fileContentAsFile.CopyTo(fileInfo.FullName, true);
            try
            {
                var resultingUserDocumentDto = await CreateUserDocumentAsync(userDocumentToCreate, fileInfo, cancellationToken);
                return resultingUserDocumentDto;
            }
            catch
            {
                if (fileInfo.Exists)
                {
                    DeleteFileOfUserDocument(fileInfo);
                }
                throw;
            }
        }
        /// <summary>
        /// Shared last step of both create methods: the file must already exist, and its generated
        /// name and byte length go into the new row.
        /// </summary>
        private async Task<UserDocumentDto> CreateUserDocumentAsync(UserDocumentDto userDocumentToCreate, FileInfo fileInfo, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(userDocumentToCreate, fileInfo);
            if (!fileInfo.Exists)
            {
                throw new InvalidOperationException("cannot create user document if file is not existing");
            }
            var newUserDocument = new UserDocument(userDocumentToCreate)
            {
                FileName = fileInfo.Name,
                FileSize = fileInfo.Length,
            };
            Entities.UserDocuments.Add(newUserDocument);
            await Entities.SaveChangesAsync(cancellationToken);
            return newUserDocument.ToDto();
        }
        public async Task<UserDocumentDto> EditUserDocumentAsync(UserDocumentDto userDocumentWithEditedValues, CancellationToken cancellationToken = default)
        {
            CheckUtils.EnsureNotNull(userDocumentWithEditedValues);
            // Loaded with tracking so the values copied in by ImportDto are detected and written
            // by SaveChangesAsync.
            var userDocument = await GetUserDocumentEntityAsync(userDocumentWithEditedValues.Id, false, cancellationToken);
            userDocument.ImportDto(userDocumentWithEditedValues);
            try
            {
                await Entities.SaveChangesAsync(cancellationToken);
            }
            catch
            {
                // Separates a missing creator from other failures: this throws
                // UserNotFoundException if Creator.Id has no user row, otherwise the original save
                // exception is rethrown.
                await Entities.CheckIsUserExistingAsync(userDocumentWithEditedValues.Creator.Id, cancellationToken);
                throw;
            }
            return userDocument.ToDto();
        }
        public async Task<UserDocumentDto> DeleteUserDocumentAsync(long userDocumentId, CancellationToken cancellationToken = default)
        {
            var userDocument = await GetUserDocumentEntityAsync(userDocumentId, false, cancellationToken);
            // Taken before removal so that the caller still gets the deleted document's values.
            var deletedUserDocument = userDocument.ToDto();
            var fileInfo = GetFileInfoByFileNameInUserDocumentsDirectory(userDocument.FileName);
            DeleteFileOfUserDocument(fileInfo);
            Entities.UserDocuments.Remove(userDocument);
            await Entities.SaveChangesAsync(cancellationToken);
            return deletedUserDocument;
        }
        private async Task<UserDocument> GetUserDocumentEntityAsync(long id, bool asNoTracking, CancellationToken cancellationToken = default)
        {
            // The single-document lookup and the list both query ExtendedUserDocuments, so they
            // see the same rows.
            IQueryable<UserDocument> baseQuery = Entities.ExtendedUserDocuments;
            if (asNoTracking)
            {
                baseQuery = baseQuery.AsNoTracking();
            }
            var userDocument = await baseQuery.FirstOrDefaultAsync(x => x.Id == id, cancellationToken);
            if (userDocument is null)
            {
                throw new UserDocumentNotFoundException();
            }
            return userDocument;
        }
        /// <summary>
        /// Returns directory of user documents.
        /// It is "ProgramData" + User Document Folder Path
        /// </summary>
        private static DirectoryInfo GetUserDocumentsDirectory()
        {
            var directory = new DirectoryInfo($"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{Path.DirectorySeparatorChar}CalveMex{Path.DirectorySeparatorChar}Calvemex WEB{Path.DirectorySeparatorChar}Documents");
            // Creating the folder here lets the write and copy in the create methods succeed when
            // it is absent.
            if (!directory.Exists)
            {
                directory.Create();
            }
            return directory;
        }
        private FileInfo GetFileInfoByFileNameInUserDocumentsDirectory(string fileName)
        {
            var userDocumentsDirectoryInfo = GetUserDocumentsDirectory();
            return new FileInfo($"{userDocumentsDirectoryInfo.FullName}{Path.DirectorySeparatorChar}{fileName}");
        }
        private string GenerateFileName()
        {
            // The "N" format gives 32 hex digits with no hyphens, so the name owes nothing to
            // anything the user supplied.
            return Guid.NewGuid().ToString("N");
        }
        private void DeleteFileOfUserDocument(FileInfo fileInfo)
        {
            CheckUtils.EnsureNotNull(fileInfo);
            // FileInfo.Delete does nothing when the file is absent, so deleting a file that is
            // already gone does not throw.
            fileInfo.Delete();
        }
    }
}
