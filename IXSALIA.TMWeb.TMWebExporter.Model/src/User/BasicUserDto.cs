/*
 * Minimal user reference: identifier and optional user name.
 */
namespace IXSALIA.TMWeb.TMWebExporter.Model.User
{
    public class BasicUserDto
    {
        public long Id { get; set; }

        public string? UserName { get; set; }
    }
}
