using System;
using System.Collections.Generic;
using System.Text;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model {
	/// <summary>
	/// Data which reflects the state of the system which is used.
	/// </summary>
	public class SystemInfoDto {

		/// <summary>
		/// Gets or sets the strings which contain the infos.
		/// </summary>
		public IEnumerable<String> InformationStrings { get; set; }

		/// <summary>
		/// Overridden.
		/// </summary>
		public override string ToString() {
			
			var stringBuilder = new StringBuilder();
			// A null InformationStrings throws here; an empty sequence yields an empty string.
			foreach (var inforString in this.InformationStrings) {
				// Each entry gets its own line terminator, so a non-empty result always ends with
				// a newline.
				stringBuilder.AppendLine(inforString);
			}
			return stringBuilder.ToString();
		}

	}
}
