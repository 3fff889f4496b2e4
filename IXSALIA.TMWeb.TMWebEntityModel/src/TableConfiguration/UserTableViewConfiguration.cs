using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// A user's own view configuration of a table; at most one per user and table.
    /// </summary>
    [Table("UserTableViewConfig")]
    public class UserTableViewConfiguration : TableConfigurationBase
    {
        [Index("IX_UserTable", 0, IsUnique = true)]
        public long User_Id { get; set; }

        [ForeignKey(nameof(User_Id))]
        public virtual User User { get; set; }

        public UserTableViewConfigurationDto ParseToUserTableViewConfigurationDto()
        {
            return new UserTableViewConfigurationDto
            {
                UserId = User_Id,
                TableViewConfiguration = ParseTo(new TableViewConfigurationDto())
            };
        }
    }
}
