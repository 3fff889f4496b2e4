using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// The print configuration a table has for users without their own; one per table.
    /// </summary>
    [Table("DefaultTablePrintConfig")]
    public class DefaultTablePrintConfiguration : TableConfigurationBase
    {
        public TablePrintConfigurationDto ParseToTablePrintConfigurationDto()
        {
            return ParseTo(new TablePrintConfigurationDto());
        }
    }
}
