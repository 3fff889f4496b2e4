/*
 * Holds a full system diagnosis run: its start and end times, an optional user, and the category
 * results. Categories has no default and is null until set.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis
{
	public class SystemDiagnosisDto
	{
		public SystemDiagnosisDto()
		{
		}

		public DateTime Creation { get; set; }
		public DateTime Completion { get; set; }

		public long? UserId { get; set; }

		public IEnumerable<CategoryResultsDto> Categories { get; set; }
		public SystemDiagnosisResultType Result { get; set; }
	}
}
