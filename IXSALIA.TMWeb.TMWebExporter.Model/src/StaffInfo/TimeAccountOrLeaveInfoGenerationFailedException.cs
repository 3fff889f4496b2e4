/*
 * Wraps a failure while generating time account or leave information in the document, keeping the
 * cause as the inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo
{
    public class TimeAccountOrLeaveInfoGenerationFailedException : Exception
    {
        public TimeAccountOrLeaveInfoGenerationFailedException(Exception ex) : base("generation of time account or leave info in document failed", ex)
        {
        }
    }
}
