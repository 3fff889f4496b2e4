/*
 * Records which user started a running system diagnosis and when.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel.SystemDiagnosis
{
	public class RunningSystemDiagnosisSettingsDto
	{
		public RunningSystemDiagnosisSettingsDto()
		{
		}

		public long UserId { get; set; }
		public DateTime Creation { get; set; }
	}
}
