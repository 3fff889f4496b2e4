/*
 * Marks message classes or fields as part of the deprecated sync API; it carries no data.
 */
using System;

namespace IXSALIA.Plus7.Model
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class DeprecatedSyncApiAttribute : Attribute
    {
    }
}
