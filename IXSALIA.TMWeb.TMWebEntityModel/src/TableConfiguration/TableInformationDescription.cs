using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// Identifies a piece of information a table can show, by its key and, where one key stands
    /// for several columns, a sub key (0 when unused).
    /// </summary>
    [Table("TableInfoDesc")]
    public class TableInformationDescription
    {
        public TableInformationDescription()
        {
        }

        public TableInformationDescription(TableInformationKey key)
            : this(key, 0)
        {
        }

        public TableInformationDescription(TableInformationKey key, long subKey)
        {
            Key = key;
            SubKey = subKey;
        }

        [Key]
        [Column(Order = 0)]
        public TableInformationKey Key { get; set; }

        [Key]
        [Column(Order = 1)]
        public long SubKey { get; set; }

        public TableInformationDescriptionDto ParseToTableInformationDescriptionDto()
        {
            return new TableInformationDescriptionDto
            {
                Definition = new TableInformationDefinitionDto(Key)
                {
                    SubKey = SubKey
                }
            };
        }
    }
}
