/*
 * Target payroll systems for export, numbered 1 to 3.
 */
namespace IXSALIA.TMWeb.TMWebModel.PayrollSystemExport
{
    public enum PayrollSystemType
    {
        DatevLohnUndGehalt = 1,
        DatevLodas = 2,
        Lexware = 3,
    }
}
