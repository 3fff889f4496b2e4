/*
 * Reports where log4net rolling file appenders write. For a named repository, it turns each
 * RollingFileAppender attached to the root logger into a DTO holding its directory, date pattern
 * and file extension.
 */
using log4net;
using log4net.Appender;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IXSALIA.TMWeb.Shared.Log
{
    public class FileAppenderSettingsDto
    {
        public FileAppenderSettingsDto() { }

        public string Repository { get; set; }

        public DirectoryInfo LogFileDirectory { get; set; }

        public string DatePattern { get; set; }

        public string LogFileExtension { get; set; }
    }

    public static class Log4NetUtils
    {
        public static IEnumerable<FileAppenderSettingsDto> GetFileAppenderSettingsOfLog4NetRepository(string repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            var result = new List<FileAppenderSettingsDto>();

            // The cast throws if the repository is not a Hierarchy. Only root-logger appenders are
            // inspected, and OfType skips other appender kinds.
            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy) LogManager.GetRepository(repository);

            var appenders = hierarchy.Root.Appenders.OfType<RollingFileAppender>();

            foreach (var appender in appenders)
            {
                // A file of C:\logs\app.log gives the directory C:\logs and the extension ".log".
                var fileInfo = new FileInfo(appender.File);
                result.Add(new FileAppenderSettingsDto()
                {
                    Repository = repository,
                    LogFileDirectory = fileInfo.Directory,
                    DatePattern = appender.DatePattern,
                    LogFileExtension = fileInfo.Extension
                });
            }

            return result;
        }
    }
}
