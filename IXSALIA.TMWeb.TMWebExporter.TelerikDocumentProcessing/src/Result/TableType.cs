/*
 * Marks a result table as error or information, numbered from one.
 */
namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Result
{
    enum TableType
    {
        Error = 1,
        Information = 2        
    }
}
