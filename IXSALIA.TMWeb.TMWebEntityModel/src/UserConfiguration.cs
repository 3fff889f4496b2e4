namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A value the client stores for a user under a key of its own choosing.
    /// </summary>
    public class UserConfiguration
    {
        public long Id { get; set; }

        public long UserId { get; set; }

        public virtual User User { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
