namespace IXSALIA.TMWeb.TMWebEntityModel
{
    /// <summary>
    /// A dashboard layout in the 12-column notation, e.g. "4-8" or "12/6-6" (rows split by '/').
    /// </summary>
    public class DashboardStructure
    {
        public DashboardStructure()
        {
        }

        public DashboardStructure(string structureRepresentation)
        {
            StructureRepresentation = structureRepresentation;
        }

        public int Id { get; set; }

        public string StructureRepresentation { get; set; }
    }
}
