using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.UserDocument;

namespace IXSALIA.TMWeb.TMWebEntityModel.UserDocumentManagement
{
    /// <summary>
    /// A document stored for a user. The file itself lies in the documents directory under
    /// <see cref="FileName"/>; this row holds its description.
    /// </summary>
    public class UserDocument
    {
        public UserDocument()
        {
        }

        /// <summary>
        /// Takes over everything but the Id, the file name and the file size, which the caller
        /// sets from the stored file.
        /// </summary>
        public UserDocument(UserDocumentDto dto)
        {
            ImportDto(dto);
            CreationDate = dto.CreationDate;
        }

        [Key]
        public long Id { get; set; }

        public UserDocumentType Type { get; set; }

        /// <summary>
        /// The name the file had when it was handed in.
        /// </summary>
        [StringLength(250)]
        public string OriginalName { get; set; }

        public long FileSize { get; set; }

        /// <summary>
        /// Name of the stored file in the documents directory.
        /// </summary>
        public string FileName { get; set; }

        public DateTimeOffset CreationDate { get; set; }

        /// <summary>
        /// Null when the document has no creator or the creator was removed.
        /// </summary>
        public long? CreatorId { get; set; }

        [ForeignKey(nameof(CreatorId))]
        public virtual User Creator { get; set; }

        /// <summary>
        /// Takes over the type, the original name and the creator; the stored file and the
        /// creation date stay as they are.
        /// </summary>
        public void ImportDto(UserDocumentDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Type = dto.Type;
            OriginalName = dto.OriginalName;
            CreatorId = dto.Creator?.Id;
        }

        /// <summary>
        /// The creator is only filled when it is loaded.
        /// </summary>
        public UserDocumentDto ToDto()
        {
            return new UserDocumentDto
            {
                Id = Id,
                Type = Type,
                OriginalName = OriginalName,
                FileSize = FileSize,
                FileName = FileName,
                CreationDate = CreationDate,
                Creator = Creator?.ToUserDto()
            };
        }
    }
}
