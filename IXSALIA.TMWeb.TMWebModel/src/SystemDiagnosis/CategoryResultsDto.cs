/*
 * Holds the outcome of one diagnosis category: its preconditions, overall result and test case
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis
{
	public class CategoryResultsDto
	{
		public CategoryResultsDto()
		{
		}

		public CategoryType Type { get; set; }

		/// <summary>
		/// Both collections start as empty sequences, so readers can enumerate them without a null
		/// check unless null is assigned.
		/// </summary>
		public IEnumerable<CategoryPreconditionDto> Preconditions { get; set; }
			= Enumerable.Empty<CategoryPreconditionDto>();
		public CategoryResultType Result { get; set; }

		public IEnumerable<TestCaseResultDto> TestCases { get; set; }
			= Enumerable.Empty<TestCaseResultDto>();
	}
}
