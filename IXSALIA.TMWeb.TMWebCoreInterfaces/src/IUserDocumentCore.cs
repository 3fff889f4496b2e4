namespace IXSALIA.TMWeb.TMWebCoreInterfaces
{
    using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
    using IXSALIA.TMWeb.TMWebModel.UserDocument;
    using IXSALIA.TMWeb.TMWebUtils;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using TMWebModel.User;

    /// <summary>
    /// Represents an interface for all user document related functions.
    ///</summary>
    public interface IUserDocumentCore : ITMWebObservable<UserDocumentChangedEvent>
    {
        /// <summary>
        /// Retrieves all existing <see cref="UserDocumentDto">user documents</see> between the specified <see cref="TimeInterval"/> asynchronously.
        /// The withdrawn attachments are sorted by <see cref="UserDocumentDto.CreationDate"/> ascending.
        ///</summary>
        /// <param name="interval"><see cref="TimeInterval"/> in which the specified user document lie within.</param>
        /// <param name="userId">Optional. ID of <see cref="DetailedUserDto"/> to filter for user documents of.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<IEnumerable<UserDocumentDto>> GetUserDocumentsAsync(
            ITimeFrame interval = null,
            long? userId = null,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves an existing <see cref="UserDocumentDto"/> object with the given ID asynchronously.
        ///</summary>
        /// <param name="id">ID of the <see cref="UserDocumentDto"/> object which is to be loaded.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserDocumentDto> GetUserDocumentAsync(
            long id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Retrieves the file content of an existing <see cref="UserDocumentDto"/> object with the given ID as <see cref="Stream"/>.
        /// </summary>
        /// <param name="userDocumentId">ID of the <see cref="UserDocumentDto"/> whose file content is to be loaded.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<Stream> GetUserDocumentFileContentAsync(
            long userDocumentId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new <see cref="UserDocumentDto"/> with a given <see cref="Stream"/> with file content asynchronously.
        ///</summary>
        /// <param name="userDocumentToCreate"><see cref="UserDocumentDto"/> to create.</param>
        /// <param name="fileContentAsStream"><see cref="Stream"/> with content of the object which is to be created.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserDocumentDto> CreateUserDocumentFromStreamAsync(
            UserDocumentDto userDocumentToCreate,
            Stream fileContentAsStream,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new <see cref="UserDocumentDto"/> with a given <see cref="FileInfo"/> of a file with content 
        /// asynchronously.
        /// </summary>
        /// <param name="userDocumentToCreate"><see cref="UserDocumentDto"/> to create.</param>
        /// <param name="fileContentAsFile"><see cref="FileInfo"/> with content of the object which is to be created.</param>
        /// <param name="isDeletingFileAfter"><see langword="true"/> if the given file content file shall be deleted after copying its content, <see langword="false"/> otherwise.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserDocumentDto> CreateUserDocumentFromFileAsync(
            UserDocumentDto userDocumentToCreate,
            FileInfo fileContentAsFile,
            bool isDeletingFileAfter,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Modifies an existing<see cref="UserDocumentDto"/> object fron another  <see cref="UserDocumentDto"/> object 
        /// asynchronously.
        ///</summary>
        /// <param name="userDocumentWithEditedValues"><see cref="UserDocumentDto"/> to edit an existing <see cref="UserDocumentDto"/> from.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserDocumentDto> EditUserDocumentAsync(
            UserDocumentDto userDocumentWithEditedValues,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes an existing<see cref="UserDocumentDto"/> object asynchronously.
        ///</summary>
        /// <param name="userDocumentId">ID of <see cref="UserDocumentDto"/> which is to be deleted.</param>
        /// <param name="cancellationToken">Optional. <see cref="CancellationToken"/> to use.</param>
        Task<UserDocumentDto> DeleteUserDocumentAsync(
            long userDocumentId,
            CancellationToken cancellationToken = default);
    }
}
