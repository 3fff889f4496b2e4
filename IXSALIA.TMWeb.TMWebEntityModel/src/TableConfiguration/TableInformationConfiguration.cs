/*
 * Holds whether and where one piece of information appears in a table configuration, and turns it
 * into its dto. The base configuration sorts these entries by Position before mapping them, so
 * Position sets the column order.
 */
using System.ComponentModel.DataAnnotations;
using IXSALIA.TMWeb.TMWebModel.TableConfiguration;

namespace IXSALIA.TMWeb.TMWebEntityModel.TableConfiguration
{
    /// <summary>
    /// Visibility and position of one piece of information within one table configuration.
    /// </summary>
    public class TableInformationConfiguration
    {
        [Key]
        public long Id { get; set; }

        public bool Visible { get; set; }

        public int Position { get; set; }

        public virtual TableInformationDescription InformationDescription { get; set; }

        public TableInformationConfigurationDto ParseToTableInformationConfigurationDto()
        {
            // A missing description gives a null InformationDescription in the dto.
            return new TableInformationConfigurationDto
            {
                Id = Id,
                Visible = Visible,
                Position = Position,
                InformationDescription = InformationDescription?.ParseToTableInformationDescriptionDto()
            };
        }
    }
}
