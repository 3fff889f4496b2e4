using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace IXSALIA.TMWeb.TMWebEntityModel.Conventions
{
    /// <summary>
    /// Works on the store model after it is built: a decimal column without a scale gets four
    /// decimal places instead of the provider's default.
    /// </summary>
    public class ModelBasedConvention : IStoreModelConvention<EdmProperty>
    {
        private const byte DefaultDecimalScale = 4;

        public void Apply(EdmProperty item, DbModel model)
        {
            if (item.IsPrimitiveType
                && item.PrimitiveType.PrimitiveTypeKind == PrimitiveTypeKind.Decimal
                && item.Scale == null)
            {
                item.Scale = DefaultDecimalScale;
            }
        }
    }
}
