using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration.Configuration;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebEntityModel.Utils
{
    public static class PrimitivePropertyConfigurationExtensions
    {
        /// <summary>
        /// Puts the column into the unique index of the given name at the given position. The
        /// properties of one multi-column index must all name the same index.
        /// </summary>
        public static PrimitivePropertyConfiguration HasUniqueIndexAnnotation(this PrimitivePropertyConfiguration property, string indexName, int columnOrder)
        {
            CheckUtils.EnsureNotNull(property, indexName);

            return property.HasColumnAnnotation(
                IndexAnnotation.AnnotationName,
                new IndexAnnotation(new IndexAttribute(indexName, columnOrder) { IsUnique = true }));
        }
    }
}
