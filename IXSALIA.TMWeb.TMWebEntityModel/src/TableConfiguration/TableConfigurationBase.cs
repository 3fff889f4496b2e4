using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// Common part of the view and print configurations of a table, for a user or as default.
    /// Not mapped itself: each configuration kind has its own table, and its information
    /// configurations point to it through a column of their own.
    /// </summary>
    public abstract class TableConfigurationBase
    {
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Unique per table, together with the user for a user's configuration.
        /// </summary>
        [Index("IX_UserTable", 1, IsUnique = true)]
        public TableType Table { get; set; }

        public virtual TableSortStatus SortStatus { get; set; }

        public virtual IList<TableInformationConfiguration> InformationConfiguration { get; set; } = new List<TableInformationConfiguration>();

        /// <summary>
        /// Fills the dto with the table, the sort status and the information configurations in
        /// the order of their positions.
        /// </summary>
        protected TTableConfigurationDto ParseTo<TTableConfigurationDto>(TTableConfigurationDto dto)
            where TTableConfigurationDto : TableConfigurationDto
        {
            dto.Table = Table;
            dto.SortStatus = SortStatus?.ParseToTableSortStatusDto() ?? new TableSortStatusDto();
            dto.InformationConfiguration = (InformationConfiguration ?? new List<TableInformationConfiguration>())
                .OrderBy(informationConfiguration => informationConfiguration.Position)
                .Select(informationConfiguration => informationConfiguration.ParseToTableInformationConfigurationDto())
                .ToList();

            return dto;
        }
    }
}
