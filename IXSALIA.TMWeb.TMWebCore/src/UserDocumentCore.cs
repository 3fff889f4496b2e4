/*
 * Stores user documents through IUserDocumentDataAccessor and notifies subscribed observers when
 * documents are created. Both create paths stamp CreationDate with the local current time before
 * persisting. The file path also shortens OriginalName to at most 250 characters while keeping the
 * extension, and can delete the source file once the accessor has returned. Reads, edits and
 * deletes pass straight to the accessor. Notification goes through InformObservers, which hands
 * each OnNext call to DefaultTaskScheduler.StartNew instead of invoking it inline.
 */
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.TMWeb.TMWebModel.UserDocument;
using IXSALIA.TMWeb.TMWebUtils;
using IXSALIA.TMWeb.TMWebUtils.Concurrency;
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using IXSALIA.Library.Utils.Logging;

namespace IXSALIA.TMWeb.TMWebCore
{
    public class UserDocumentCore : IUserDocumentCore
    {
        /// <summary>
        /// Upper bound for OriginalName including its extension, enforced by
        /// EnsureValidOriginalFileName.
        /// </summary>
        private const int maxOriginalFileNameLength = 250;
        private readonly IUserDocumentDataAccessor userDocumentDataAccessor;
        private static readonly ILogger logger = LoggingFactory.CreateLogger<UserDocumentCore>();

        private readonly List<IObserver<UserDocumentChangedEvent>> observers = new List<IObserver<UserDocumentChangedEvent>>();

        public UserDocumentCore(IUserDocumentDataAccessor userDocumentDataAccessor)
        {
            this.userDocumentDataAccessor = userDocumentDataAccessor;
        }

        public Task<IEnumerable<UserDocumentDto>> GetUserDocumentsAsync(ITimeFrame? interval = null, long? userId = null, CancellationToken cancellationToken = default)
        {
            return userDocumentDataAccessor.GetUserDocumentsAsync(interval, userId, cancellationToken);
        }

        public Task<UserDocumentDto> GetUserDocumentAsync(long id, CancellationToken cancellationToken = default)
        {
            return userDocumentDataAccessor.GetUserDocumentAsync(id, cancellationToken);
        }

        public Task<Stream> GetUserDocumentFileContentAsync(long userDocumentId, CancellationToken cancellationToken = default)
        {
            return userDocumentDataAccessor.GetFileContentOfUserDocumentAsync(userDocumentId, cancellationToken);
        }

        public async Task<UserDocumentDto> CreateUserDocumentFromStreamAsync(UserDocumentDto userDocumentToCreate, Stream fileContentAsStream, CancellationToken cancellationToken = default)
        {
            // Stamps the dto that was passed in, so the caller's object also carries the creation
            // time.
            userDocumentToCreate.CreationDate = DateTimeOffset.Now;

            var createdUserDocument = await userDocumentDataAccessor.CreateUserDocumentFromStreamAsync(userDocumentToCreate, fileContentAsStream, cancellationToken);

            InformObservers(new UserDocumentChangedEvent(ChangedEventType.Added, createdUserDocument));

            return createdUserDocument;
        }

        public async Task<UserDocumentDto> CreateUserDocumentFromFileAsync(UserDocumentDto userDocumentToCreate, FileInfo fileContentAsFile, bool isDeletingFileAfter, CancellationToken cancellationToken = default)
        {
            userDocumentToCreate.CreationDate = DateTimeOffset.Now;

            // Runs before the accessor call so that the stored record gets the shortened name.
            EnsureValidOriginalFileName(userDocumentToCreate);

            var createdUserDocument = await userDocumentDataAccessor.CreateUserDocumentFromFileAsync(userDocumentToCreate, fileContentAsFile, cancellationToken);

            // The file is deleted only after the accessor has returned; if the accessor throws,
            // the source file is kept.
            if (isDeletingFileAfter && fileContentAsFile.Exists)
            {
                fileContentAsFile.Delete();
            }

            InformObservers(new UserDocumentChangedEvent(ChangedEventType.Added, createdUserDocument));

            return createdUserDocument;
        }

        public Task<UserDocumentDto> EditUserDocumentAsync(UserDocumentDto userDocumentWithEditedValues, CancellationToken cancellationToken = default)
        {
            return userDocumentDataAccessor.EditUserDocumentAsync(userDocumentWithEditedValues, cancellationToken);
        }

        public Task<UserDocumentDto> DeleteUserDocumentAsync(long userDocumentId, CancellationToken cancellationToken = default)
        {
            return userDocumentDataAccessor.DeleteUserDocumentAsync(userDocumentId, cancellationToken);
        }

        public void SubscribeMany(IObserver<UserDocumentChangedEvent>[] observers)
        {
            foreach (var observer in observers)
            {
                Subscribe(observer);
            }
        }

        private void EnsureValidOriginalFileName(UserDocumentDto userDocument)
        {
            CheckUtils.EnsureNotNull(userDocument);

            var extension = System.IO.Path.GetExtension(userDocument.OriginalName);
            var withoutExtension = System.IO.Path.GetFileNameWithoutExtension(userDocument.OriginalName);
            // Example: a 300-character OriginalName ending in ".pdf" has an extension of length 4
            // and a base of 296, so min(246, 296) = 246 and the result is 250 characters long.
            // "a.txt" gives min(246, 1) = 1 and stays unchanged. Path.GetFileNameWithoutExtension
            // also drops any directory part, which then counts as a change.
            var adjustedMaxOriginalFileNameLength = Math.Min(maxOriginalFileNameLength - extension.Length, withoutExtension.Length);
            var adjustedWithoutExtension = withoutExtension.Substring(0, adjustedMaxOriginalFileNameLength) + extension;
            // Only an actual change is logged and written back to the dto.
            if (userDocument.OriginalName != adjustedWithoutExtension)
            {
                logger.Warn("original file name of user document to create was not valid, adjusted it (" + userDocument.OriginalName + " -> " + adjustedWithoutExtension + ")");
                userDocument.OriginalName = adjustedWithoutExtension;
            }
        }

        public IDisposable Subscribe(IObserver<UserDocumentChangedEvent> observer)
        {
            // Duplicate subscriptions are ignored, but each call returns its own Unsubscriber over
            // this list.
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }

            return new Unsubscriber<UserDocumentChangedEvent>(observers, observer);
        }

        private void InformObservers(UserDocumentChangedEvent userDocumentChangedEvent)
        {
            foreach (var observer in observers)
            {
                // Each observer gets its own delegate over the shared event object, along with a
                // label string for the scheduler.
                DefaultTaskScheduler.StartNew(() => observer.OnNext(userDocumentChangedEvent),
                    "observer pattern for user documents");
            }
        }
    }
}
