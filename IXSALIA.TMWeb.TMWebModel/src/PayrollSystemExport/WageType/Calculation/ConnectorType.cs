/*
 * Operators joining wage type calculation terms: Plus, Minus, Max and Min as 1 to 4.
 */
namespace IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType.Calculation
{
    public enum ConnectorType
    {
        Plus = 1,
        Minus = 2,
        Max = 3,
        Min = 4
    }
}
