using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// The view configuration a table has for users without their own; one per table.
    /// </summary>
    [Table("DefaultTableViewConfig")]
    public class DefaultTableViewConfiguration : TableConfigurationBase
    {
        public TableViewConfigurationDto ParseToTableViewConfigurationDto()
        {
            return ParseTo(new TableViewConfigurationDto());
        }
    }
}
