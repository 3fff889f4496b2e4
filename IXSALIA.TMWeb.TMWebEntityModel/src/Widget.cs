/*
 * Entity for a dashboard widget: its type name, its grid column, row and position, the dashboard
 * it sits on and its configuration entries.
 */
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A widget placed on a dashboard, with its configuration values.
    /// </summary>
    public class Widget
    {
        public Widget()
        {
            // Starts with an empty list, so a new widget can take entries without a null check.
            Configuration = new List<WidgetConfiguration>();
        }

        public long Id { get; set; }

        public string Type { get; set; }

        public int Column { get; set; }

        public int Row { get; set; }

        public int Position { get; set; }

        public virtual Dashboard Dashboard { get; set; }

        public virtual IList<WidgetConfiguration> Configuration { get; set; }
    }
}
