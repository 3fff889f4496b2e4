using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A configuration entry of a widget. It holds either a text value or further entries.
    /// </summary>
    [Table("WidgetConfig")]
    public class WidgetConfiguration
    {
        public string Id { get; set; }

        public string Value { get; set; }

        public virtual IList<WidgetConfiguration> Configurations { get; set; }
    }
}
