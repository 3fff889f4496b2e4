/*
 * Holds a SQL Server instance's id, version and compatibility type, and ToString renders those
 * properties as a JSON object through Newtonsoft.Json.
 */
using IXSALIA.Utils.SqlServer.Compatibility;
using IXSALIA.Utils.SqlServer.Version;
using Newtonsoft.Json;

namespace IXSALIA.Utils.SqlServer
{
    public class SqlServerInstanceDto
    {
        public SqlServerInstanceDto()
        {
        }

        public string Id
        {
            get;
            set;
        }

        public SqlServerInstanceVersionType Version
        {
            get;
            set;
        }

        public SqlServerVersionCompatibilityType Compatibility
        {
            get;
            set;
        }

        /// <summary>
        /// A null Id appears as a JSON null, since default serializer settings keep null values.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
