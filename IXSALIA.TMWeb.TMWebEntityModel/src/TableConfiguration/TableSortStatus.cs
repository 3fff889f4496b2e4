using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// Which information a table is sorted by, and in which direction.
    /// </summary>
    public class TableSortStatus
    {
        [Key]
        public long Id { get; set; }

        public bool Sortable { get; set; }

        public bool Descending { get; set; }

        /// <summary>
        /// Kept when sorting is switched off, so it is only meaningful while
        /// <see cref="Sortable"/> is set.
        /// </summary>
        public virtual TableInformationDescription SortedInfoDescription { get; set; }

        public TableSortStatusDto ParseToTableSortStatusDto()
        {
            return new TableSortStatusDto
            {
                Id = Id,
                Sortable = Sortable,
                Descending = Descending,
                SortedTableInformation = SortedInfoDescription?.ParseToTableInformationDescriptionDto()
            };
        }
    }
}
