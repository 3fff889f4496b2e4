/*
 * Holds the collected parts of one diagnosis run; LogFiles starts as an empty instance, and the
 * other parts stay null until assigned.
 */
using System.Collections.Generic;
using System.IO;

namespace IXSALIA.TMWeb.Shared.DiagnosisData.Model
{
    public class DiagnosisDataDto
    {
        public DiagnosisDataLogFilesDto LogFiles { get; set; } = new DiagnosisDataLogFilesDto();

        public SystemInfoDto SystemInfo { get; set; }

        public IEnumerable<ConfigurationFileDto> BackendConfigFiles { get; set; }

        public FileInfo DatabaseSampleFile { get; set; }
    }
}
