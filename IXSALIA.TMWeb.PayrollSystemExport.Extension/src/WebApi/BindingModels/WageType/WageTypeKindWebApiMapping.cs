/*
 * Maps the wage type kind between the Web API enum and the model enum by name, one case per value,
 * in both directions. Both methods know only Day and TimeSpan and throw
 * ArgumentOutOfRangeException for any other value, so a kind added to either enum needs a case
 * here.
 */
using System;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport.WageType;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.WebApi.BindingModels.WageType
{
    /// <summary>
    /// Converts <see cref="WageTypeKindWebApi"/> and <see cref="WageTypeKind"/> into each other.
    /// </summary>
    public static class WageTypeKindWebApiMapping
    {
        public static WageTypeKind ConvertWageTypeKindWebApi(this WageTypeKindWebApi wageTypeKind)
        {
            switch (wageTypeKind)
            {
                case WageTypeKindWebApi.Day:
                    return WageTypeKind.Day;
                case WageTypeKindWebApi.TimeSpan:
                    return WageTypeKind.TimeSpan;
                default:
                    // Example: an undefined number such as (WageTypeKindWebApi)99 from a request
                    // body ends here instead of being passed on.
                    throw new ArgumentOutOfRangeException(nameof(wageTypeKind), wageTypeKind, null);
            }
        }

        public static WageTypeKindWebApi ConvertWageTypeKind(this WageTypeKind wageTypeKind)
        {
            switch (wageTypeKind)
            {
                case WageTypeKind.Day:
                    return WageTypeKindWebApi.Day;
                case WageTypeKind.TimeSpan:
                    return WageTypeKindWebApi.TimeSpan;
                default:
                    // Reached for any model kind other than Day or TimeSpan, so reading such a
                    // wage type throws instead of returning a kind.
                    throw new ArgumentOutOfRangeException(nameof(wageTypeKind), wageTypeKind, null);
            }
        }
    }
}
