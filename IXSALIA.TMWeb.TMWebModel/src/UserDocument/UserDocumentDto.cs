/*
 * Metadata of a user document: id, type, the two names OriginalName and FileName, file size,
 * creation time and creator. No file content is held here.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace IXSALIA.TMWeb.TMWebModel.UserDocument {
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class UserDocumentDto {

        public UserDocumentDto() { }

        public long Id { get; set; }
        
        public UserDocumentType Type { get; set; }

        public string OriginalName { get; set; }
      
        public long FileSize { get; set; }
        
        public string FileName { get; set; }
        
        public DateTimeOffset CreationDate { get; set; } 
        
        public User.UserDto Creator { get; set; }

    }
}
