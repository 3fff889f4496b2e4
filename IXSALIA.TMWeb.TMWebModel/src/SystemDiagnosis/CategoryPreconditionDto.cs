/*
 * Records whether one precondition of a diagnosis category is fulfilled.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis
{
	public class CategoryPreconditionDto
	{
		public CategoryPreconditionDto()
		{
		}

		public CategoryPreconditionType Type { get; set; }
		public bool IsFulfilled { get; set; }
	}
}
