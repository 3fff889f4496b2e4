/*
 * Release values: Unknown, Older and Newer sit at 1 to 3, and concrete releases start at 10 in the
 * order of their version numbers.
 */
namespace IXSALIA.Utils.SqlServer.Version
{
    public enum SqlServerInstanceVersionType
    {
        Unknown = 1,
        Older = 2,
        Newer = 3,

        v6_0 = 10,
        v6_5 = 11,
        v7_0 = 12,
        v2000 = 13,
        v2005 = 14,
        v2008 = 15,
        vAzure = 16,
        v2008R2 = 17,
        v2012 = 18,
        v2014 = 19,
        v2016 = 20,
        v2017 = 21,
        v2019 = 22
    }
}
