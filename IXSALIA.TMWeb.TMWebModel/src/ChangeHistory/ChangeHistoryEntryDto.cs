using IXSALIA.TMWeb.TMWebModel.User;
using System;

namespace IXSALIA.TMWeb.TMWebModel.ChangeHistory
{
    /// <summary>
    /// Base of a change history entry: who changed something, when and why.
    /// </summary>
    public class ChangeHistoryEntryDto
    {
        public long Id { get; set; }

        public UserDto Who { get; set; }

        public DateTimeOffset When { get; set; }

        public string Why { get; set; }
    }
}
