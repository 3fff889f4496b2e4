/*
 * Names an embedded JPEG logo resource by its file name.
 */
namespace IXSALIA.TMWeb.TMWebExporter.TelerikDocumentProcessing.Resources;

public static class AvailableEmbeddedResources
{
    public const string CalvemexLogo = "Logo_calvemex_RGB.jpg";
}
