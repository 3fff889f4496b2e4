using System;

namespace IXSALIA.TMWeb.Plus6Utils.SyncVersion
{
    /// <summary>
    ///     Provides version utils related to plus6 syncing.
    /// </summary>
    public static class Plus6SyncVersionUtils
    {
        public static readonly Version ProtocolVerion = new(1, 0, 0, 0);


        public static Plus6SyncServiceCompatibilityType GetCompatibilityWithRemoteStation(Version version)
        {
            if (version == null)
            {
                return Plus6SyncServiceCompatibilityType.Indeterminate;
            }

            var isMajorCompatible = ProtocolVerion.Major == version.Major;
            var isMinorCompatible = ProtocolVerion.Minor == version.Minor;

            if (isMajorCompatible && isMinorCompatible)
            {
                return Plus6SyncServiceCompatibilityType.FullyCompatible;
            }

            // Reaching here means at least one part differs; a major match implies the minor part
            // differs, so this covers the minor-only mismatch.
            if (isMajorCompatible && !isMinorCompatible)
            {
                return Plus6SyncServiceCompatibilityType.MinorCompatible;
            }

            // Any major mismatch ends here, whatever the minor part is.
            return Plus6SyncServiceCompatibilityType.NotCompatible;
        }
    }
}
