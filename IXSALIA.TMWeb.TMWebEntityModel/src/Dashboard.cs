using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A user's dashboard: a layout and the widgets placed in it.
    /// </summary>
    public class Dashboard
    {
        public Dashboard()
        {
            Widgets = new List<Widget>();
        }

        public long Id { get; set; }

        [Column("Owner_Id_Fk")]
        public long OwnerId { get; set; }

        [ForeignKey(nameof(OwnerId))]
        public virtual User Owner { get; set; }

        public virtual DashboardStructure Structure { get; set; }

        public virtual IList<Widget> Widgets { get; set; }
    }
}
