/*
 * Email recipient given by a RecipientType, an optional staff id and a free-text address. Nothing
 * here checks which of the two is set.
 */
namespace IXSALIA.TMWeb.TMWebEvaluation.Extension.Model.Export.StaffDataExport.Configuration
{
    public class EmailRecipientDto
    {
        public EmailRecipientType RecipientType
        {
            get;
            set;
        }

        public long? StaffId
        {
            get;
            set;
        }

        public string EmailAddress
        {
            get;
            set;
        }
    }
}
