using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// A user's own print configuration of a table; at most one per user and table.
    /// </summary>
    [Table("UserTablePrintConfig")]
    public class UserTablePrintConfiguration : TableConfigurationBase
    {
        [Index("IX_UserTable", 0, IsUnique = true)]
        public long User_Id { get; set; }

        [ForeignKey(nameof(User_Id))]
        public virtual User User { get; set; }

        public UserTablePrintConfigurationDto ParseToUserTablePrintConfigurationDto()
        {
            return new UserTablePrintConfigurationDto
            {
                UserId = User_Id,
                TablePrintConfiguration = ParseTo(new TablePrintConfigurationDto())
            };
        }
    }
}
