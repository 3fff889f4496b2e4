/*
 * Carries an assembly's name together with its build date as plain data.
 */
namespace IXSALIA.TMWeb.TMWebModel {
    public class AssemblyBuildDate {
        public AssemblyBuildDate() {
        }

        public Itenso.TimePeriod.Date BuildDate { get; set; }

        public string AssemblyName { get; set; }
    }
}
