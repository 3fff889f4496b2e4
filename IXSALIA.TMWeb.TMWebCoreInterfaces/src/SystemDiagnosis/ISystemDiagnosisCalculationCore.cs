/*
 * Synchronous reductions of diagnosis results: many test result types to one, preconditions plus
 * test case results to a category result, and category results to an overall result.
 */
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

namespace IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis {
    public interface ISystemDiagnosisCalculationCore {
        TestResultType CalculateMostSignificantTestResult(IEnumerable<TestResultType> testResultTypes);
        CategoryResultType CalculateCategoryTestResult(IEnumerable<CategoryPreconditionDto> preconditions, IEnumerable<TestCaseResultDto> testCases);
        SystemDiagnosisResultType CalculateSystemDiagnosisTestResult(IEnumerable<CategoryResultsDto> categoryResults);
    }
}
