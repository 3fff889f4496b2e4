/*
 * Wraps a failure while generating the document's abbreviation legend, keeping the original
 * exception as its inner exception.
 */
using System;

namespace IXSALIA.TMWeb.TMWebExporter.Model.StaffInfo
{
    public class AbbreviationExplanationLegendGenerationFailedException : Exception
    {
        public AbbreviationExplanationLegendGenerationFailedException(Exception ex) : base("generation of the legend in document failed", ex)
        {
        }
    }
}
