/*
 * Gathers the inputs of a test data package: system information, application and HTTP response log
 * files, config entries and an optional database sample file.
 */
using IXSALIA.Library.Utils.Common;
using System;
using System.Collections.Generic;
using System.IO;

namespace IXSALIA.TMWeb.TMWebModel.TestData
{
	public class TestDataFileDataDto
	{
		public TestDataFileDataDto()
		{
		}

		public SystemInfoDto SystemInfo { get; set; }

		#region Original Files

		public IEnumerable<FileInfo> ApplicationLogFiles { get; set; }

		/// <summary>
		/// Each config entry is held as a pair of strings rather than as a file.
		/// </summary>
		public IEnumerable<ValueTuple<string, string>> ConfigFiles { get; set; }

		public FileInfo DatabaseSampleFile { get; set; }

		public  IEnumerable<FileInfo> HttpResponseLogFiles { get; set; }

		#endregion
	}
}
