/*
 * Lists build dates for assemblies loaded in the current AppDomain. For each assembly it looks for
 * AssemblyMetadata attributes with the key "build-date". It passes the first attribute's value
 * through LicenseCryptoCore.GetAndCheckPayloadData and parses the returned text as a
 * day.month.year date. Assemblies without the attribute are skipped. A value that does not parse
 * is logged and rethrown, so one bad assembly aborts the whole listing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.TMWebCore.License;
using IXSALIA.TMWeb.TMWebCoreInterfaces;
using IXSALIA.TMWeb.TMWebModel;

namespace IXSALIA.TMWeb.TMWebCore
{
  public class BuildDateAssemblyCore : IBuildDateAssemblyCore
  {
    private static readonly ILogger logger = LoggingFactory.CreateLogger(typeof(BuildDateAssemblyCore));

    private readonly LicenseCryptoCore cryptoCore;

    public BuildDateAssemblyCore(LicenseCryptoCore cryptoCore)
    {
      this.cryptoCore = cryptoCore;
    }

    public IEnumerable<AssemblyBuildDate> GetBuildDatesOfLoadedAssemblies()
    {
      var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
      
      IList<AssemblyBuildDate> result = new List<AssemblyBuildDate>();

      foreach (var loadedAssembly in loadedAssemblies)
      {
        var buildDate = loadedAssembly
          .GetCustomAttributes<AssemblyMetadataAttribute>()
          .Where(attribute => attribute.Key == "build-date")
          .ToList();

        if (!buildDate.Empty())
        {
          // Several build-date attributes only produce a warning. The first one, in the order
          // reflection returns them, is the one used.
          if (buildDate.Count() > 1)
          {
            logger.Warn($"the assembly {loadedAssembly.FullName} contains several build dates");
          }

          var first = buildDate.First();
          // The payload returned by the crypto core is what gets parsed. Any exception thrown by
          // that check leaves this method uncaught.
          var encryptedBuildDate = cryptoCore.GetAndCheckPayloadData(first.Value);

          DateTimeOffset universalSystemOffset;
          try
          {
            // The format needs two-digit day and month and a four-digit year, separated by dots.
            // The text has no offset part, so DateTimeOffset takes the local time zone offset.
            universalSystemOffset = DateTimeOffset.ParseExact(encryptedBuildDate, "dd.MM.yyyy", CultureInfo.InvariantCulture);
          }
          catch (Exception exception)
          {
            logger.Error($"invalid assembly date build: {encryptedBuildDate}", exception);
            // The rethrow keeps the original stack trace and ends the loop. Dates already
            // collected are not returned.
            throw;
          }

          result.Add(new AssemblyBuildDate()
          {
            BuildDate = universalSystemOffset.ToItensoDate(),
            AssemblyName = loadedAssembly.FullName
          });
        }
      }

      return result;
    }
  }
}
