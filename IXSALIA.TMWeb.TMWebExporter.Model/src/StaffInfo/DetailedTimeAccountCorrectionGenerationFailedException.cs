/*
 * Wraps a failure while generating the detailed time account corrections in the document, keeping
 * the cause as the inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo
{
    public class DetailedTimeAccountCorrectionGenerationFailedException : Exception
    {
        public DetailedTimeAccountCorrectionGenerationFailedException(Exception ex) : base("generation of the detailed time account corrections in document failed", ex)
        {
        }
    }
}
