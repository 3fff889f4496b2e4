using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace IXSALIA.TMWeb.TMWebDataAccessorInterfaces
{
    /// <summary>
    /// Contract for user documents: metadata DTOs plus the file content. The read methods return
    /// null when the id is not found. This includes the content stream, so check it for null before
    /// reading. Passing null as the interval or the user id removes that filter. A document can be
    /// created from a stream or from a file on disk, and both routes return the complete DTO.
    /// </summary>
    public interface IUserDocumentDataAccessor
    {
        /// <summary>
        /// Gets the documents of users from the database.
        /// </summary>
        /// <param name="interval">If null, no restriction occurs. Otherwise, the user documents will be restricted to the ones which match this interval.</param>
        /// <param name="userId">If null, the documents of all users are returned. Otherwise, only the ones of the user, whose id is contained, are returned.</param>
        /// <returns>A task returning a collection of the requested user documents.</returns>
        Task<IEnumerable<UserDocumentDto>> GetUserDocumentsAsync(ITimeFrame interval = null, long? userId = null, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the user document with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>The user document dto with its metadata or null if it was not found.</returns>
        Task<UserDocumentDto> GetUserDocumentAsync(long id, CancellationToken cancellationToken = default);


        /// <summary>
        /// Gets the file content of the user document with a database stream object
        /// </summary>
        /// <param name="userDocumentId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Returns the database stream object or null if the user document was not given.</returns>
        Task<Stream> GetFileContentOfUserDocumentAsync(long userDocumentId, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates an user document in the database with data from a stream.
        /// </summary>
        /// <param name="userDocumentToCreate"></param>
        /// <param name="fileContentAsStream">A database stream object as input</param>
        /// <param name="cancellationToken"></param>
        /// <returns>The user document dto with all properties.</returns>
        Task<UserDocumentDto> CreateUserDocumentFromStreamAsync(UserDocumentDto userDocumentToCreate, Stream fileContentAsStream, CancellationToken cancellationToken = default);


        /// <summary>
        /// Creates an user document in the database with file content from a file.
        /// </summary>
        /// <param name="userDocumentToCreate"></param>
        /// <param name="fileContentAsFile">A file containing the document content which is the input</param>
        /// <param name="cancellationToken"></param>
        /// <returns>The user document dto with all properties.</returns>
        Task<UserDocumentDto> CreateUserDocumentFromFileAsync(UserDocumentDto userDocumentToCreate, FileInfo fileContentAsFile, CancellationToken cancellationToken = default);


        /// <summary>
        /// Edits the user document in the database.
        /// </summary>
        /// <param name="userDocumentWithEditedValues"></param>
        /// <param name="cancellationToken"></param>
        Task<UserDocumentDto> EditUserDocumentAsync(UserDocumentDto userDocumentWithEditedValues, CancellationToken cancellationToken = default);


        /// <summary>
        /// Deletes the user document with the given id from the database.
        /// </summary>
        /// <param name="userDocumentId"></param>
        /// <param name="cancellationToken"></param>
        Task<UserDocumentDto> DeleteUserDocumentAsync(long userDocumentId, CancellationToken cancellationToken = default);
    }
}
