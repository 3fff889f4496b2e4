/*
 * Pairs a test case type with its result; the one-argument constructor sets only Type, leaving
 * Result at its default value.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis
{
    public class TestCaseResultDto
    {
        public TestCaseResultDto()
        {
        }

        public TestCaseResultDto(TestCaseType type)
        {
            Type = type;
        }

        public TestCaseType Type { get; set; }
        public TestResultType Result { get; set; }
    }
}
