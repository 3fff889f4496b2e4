using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebCoreInterfaces.SystemDiagnosis;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebCore.SystemDiagnosis
{
    public class SystemDiagnosisCalculationCore : ISystemDiagnosisCalculationCore
    {
        public TestResultType CalculateMostSignificantTestResult(IEnumerable<TestResultType> testResultTypes)
        {
            CheckUtils.EnsureNotNull(new object[] { testResultTypes });

            // This depends on the enum's numeric values rising with significance: the entry with
            // the highest underlying value wins. Max throws on an empty sequence.
            return (TestResultType) testResultTypes.Max(testResultType => (int) testResultType);
        }

        public CategoryResultType CalculateCategoryTestResult(IEnumerable<CategoryPreconditionDto> preconditions, IEnumerable<TestCaseResultDto> testCases)
        {
            CheckUtils.EnsureNotNull(new object[] { preconditions, testCases });

            // An empty test list with all preconditions fulfilled yields Successful.
            var testResults = testCases.Select(testCase => testCase.Result).ToList();

            // case A: at least one test failed
            if (testResults.Any(testResult => testResult == TestResultType.Failed))
            {
                return CategoryResultType.Failed;
            }

            // case B: at least one precondition not fulfilled and no test failed -> the category was not executed
            if (!preconditions.All(precondition => precondition.IsFulfilled))
            {
                return CategoryResultType.PreconditionsNotFulfilled;
            }

            // case C: at least one test has a warning, but all other succeeded
            if (testResults.Any(testResult => testResult == TestResultType.Warning))
            {
                return CategoryResultType.Warning;
            }

            // case D: all preconditions fulfilled and no warning or error occured -> the category was fully successful
            return CategoryResultType.Successful;
        }

        public SystemDiagnosisResultType CalculateSystemDiagnosisTestResult(IEnumerable<CategoryResultsDto> categoryResults)
        {
            CheckUtils.EnsureNotNull(new object[] { categoryResults });

            // Only Failed and Warning affect the outcome. NotExecuted categories, or no categories
            // at all, yield Successful.
            var categoryTestResults = categoryResults.Select(categoryResult => categoryResult.Result).ToList();

            // case A: at least one category failed
            if (categoryTestResults.Any(categoryResult => categoryResult == CategoryResultType.Failed))
            {
                return SystemDiagnosisResultType.Failed;
            }

            // case B: at least one category has warnings
            if (categoryTestResults.Any(categoryResult => categoryResult == CategoryResultType.Warning))
            {
                return SystemDiagnosisResultType.Warning;
            }

            // case C: no category failed or has warnings
            return SystemDiagnosisResultType.Successful;
        }
    }
}
