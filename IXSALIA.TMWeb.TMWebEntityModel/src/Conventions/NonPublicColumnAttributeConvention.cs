using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using System.Reflection;

namespace IXSALIA.TMWeb.TMWebEntityModel.Conventions
{
    /// <summary>
    /// Maps the non-public properties of entities that carry a Column attribute, which Entity
    /// Framework leaves out otherwise, with the name, type and order the attribute gives.
    /// </summary>
    public class NonPublicColumnAttributeConvention : Convention
    {
        public NonPublicColumnAttributeConvention()
        {
            Types().Having(GetNonPublicPropertiesWithColumnAttribute)
                   .Configure((configuration, properties) =>
                   {
                       foreach (PropertyInfo property in properties)
                       {
                           var column = property.GetCustomAttribute<ColumnAttribute>(true);
                           var propertyConfiguration = configuration.Property(property);

                           if (column.Name != null)
                           {
                               propertyConfiguration.HasColumnName(column.Name);
                           }

                           if (column.TypeName != null)
                           {
                               propertyConfiguration.HasColumnType(column.TypeName);
                           }

                           if (column.Order >= 0)
                           {
                               propertyConfiguration.HasColumnOrder(column.Order);
                           }
                       }
                   });
        }

        /// <summary>
        /// Null for a type without such properties, so the configuration is not applied to it.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetNonPublicPropertiesWithColumnAttribute(Type type)
        {
            var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                 .Where(property => property.GetMethod != null && property.SetMethod != null)
                                 .Where(property => property.IsDefined(typeof(ColumnAttribute), true))
                                 .ToList();

            return properties.Any() ? properties : null;
        }
    }
}
