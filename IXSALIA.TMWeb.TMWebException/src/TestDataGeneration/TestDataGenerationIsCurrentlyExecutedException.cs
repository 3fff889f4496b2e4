/*
 * Reports that test data generation is currently being executed. Only the exception type is passed
 * to the base.
 */
using IXSALIA.TMWeb.TMWebException;

namespace IXSALIA.TMWeb.TMWebException.TestDataGeneration
{
    using ExceptionType = TMWebException.ExceptionType;

    public class TestDataGenerationIsCurrentlyExecutedException : TMWebBaseException
    {
        public TestDataGenerationIsCurrentlyExecutedException() : base(ExceptionType.TestDataGenerationIsCurrentlyExecutedException) { }
    }
}
