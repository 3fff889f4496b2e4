namespace IXSALIA.TMWeb.TMWebModel.Dashboard {
    /// <summary>
    /// Dashboard structure DTO
    /// </summary>
    public class DashboardStructureDto {
        /// <summary>
        /// Layout used when no structure is chosen; the constructor assigns it to
        /// StructureRepresentation.
        /// </summary>
        public const string DefaultStructure = "4-8";

        /// <summary>
        /// DashboardStructureDto
        /// </summary>
        public DashboardStructureDto() {
            // Default structure
            StructureRepresentation = DefaultStructure;
        }

        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Representation of structure
        /// </summary>
        public string StructureRepresentation { get; set; }
    }
}
