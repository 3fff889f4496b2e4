/*
 * Mail body format: Plain 1 or HTML 2.
 */
namespace IXSALIA.TMWeb.TMWebModel.Mail
{
    public enum MailContentTextFormatType
    {
        Plain = 1,

        HTML = 2,
    }
}
