/*
 * Collects lines of system information and renders them as a single text block.
 */
using System.Collections.Generic;
using System.Text;

namespace IXSALIA.TMWeb.TMWebModel.TestData
{
	public class SystemInfoDto
	{
		public SystemInfoDto()
		{
		}

		public IEnumerable<string> InformationStrings { get; set; }

		/// <summary>
		/// Appends each string followed by Environment.NewLine, so ["a","b"] yields "a", newline,
		/// "b", newline. A null InformationStrings throws in the foreach.
		/// </summary>
		public override string ToString()
		{
			StringBuilder GetInformationStrings = new StringBuilder();

			foreach (string projectInformationString in InformationStrings)
			{
				GetInformationStrings.Append(projectInformationString).Append(System.Environment.NewLine);
			}

			return GetInformationStrings.ToString();
		}
	}
}
