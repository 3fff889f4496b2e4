namespace IXSALIA.TMWeb.TMWebEntityModel.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Diagnostics;

    /// <summary>
    /// Migrations for TMWebEntities run only as explicit steps.
    /// </summary>
    internal sealed class Configuration : DbMigrationsConfiguration<TMWebEntities>
    {
        public Configuration()
        {
            // Schema changes must come from the migration classes; model drift is not applied
            // automatically.
            AutomaticMigrationsEnabled = false;

            Debug.WriteLine("Execute Update");
        }

        /// <summary>
        /// Empty, so migrating adds no seed data.
        /// </summary>
        protected override void Seed(IXSALIA.TMWeb.TMWebEntityModel.TMWebEntities context)
        {
            //  This method will be called after migrating to the latest version.
        }
    }
}
