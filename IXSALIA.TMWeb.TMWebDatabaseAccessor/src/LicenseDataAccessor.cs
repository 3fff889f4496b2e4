/*
 * Reads and writes license records: any number of distribution-module licenses addressed by Id,
 * and a single main license. Both upsert methods look up a tracked entity, overwrite its
 * LicenseData or add a new entity, save, and then build the returned DTO from the entity. The Id
 * is read only after the save, when it is filled for a newly added row. Read methods use
 * no-tracking queries and map entities to CodedLicenseInformationDto.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.TMWeb.TMWebEntityModel;
using IXSALIA.TMWeb.TMWebModel;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebDataAccessorInterfaces;
using IXSALIA.TMWeb.TMWebEntityModel.License;

namespace IXSALIA.TMWeb.TMWebDatabaseAccessor
{
  public class LicenseDataAccessor : BaseDataAccessor, ILicenseDataAccessor
  {
    public LicenseDataAccessor(TMWebEntities entities)
      : base(entities) { }
    
    public async Task<IList<CodedLicenseInformationDto>> GetAllLicensesAsync(CancellationToken cancellationToken = default)
    {
      // Any pending changes tracked by the shared context are committed before the licenses are
      // read, so the list reflects them.
      await Entities.SaveChangesAsync(cancellationToken);

      var licenses = await Entities.License.AsNoTracking().ToListAsync(cancellationToken);
      return licenses.Select(licenseEntity => new CodedLicenseInformationDto(licenseEntity.LicenseData) { Id = licenseEntity.Id }).ToList();
    }

    /// <inheritdoc />
    public async Task<CodedLicenseInformationDto> InsertOrUpdateLicenseAsync(CodedLicenseInformationDto codedLicenseInformationDto, CancellationToken cancellationToken = default)
    {
      CheckUtils.EnsureNotNull(codedLicenseInformationDto);

      // A DTO whose Id matches no row leads to an insert, so the incoming Id is not kept for new
      // licenses.
      var currentLicense = await Entities.License.FirstOrDefaultAsync(l => l.Id == codedLicenseInformationDto.Id, cancellationToken);
      if (currentLicense != null)
      {
        currentLicense.LicenseData = codedLicenseInformationDto.LicenseData;
      }
      else
      {
        // New distribution-module licenses are stored in the License set.
        currentLicense = new DistributionModuleLicense
        {
          LicenseData = codedLicenseInformationDto.LicenseData
        };
        Entities.License.Add(currentLicense);
      }

      await Entities.SaveChangesAsync(cancellationToken);
      return new CodedLicenseInformationDto(currentLicense.Id, currentLicense.LicenseData);
    }

    /// <inheritdoc />
    public async Task<CodedLicenseInformationDto> InsertOrUpdateMainLicenseAsync(CodedLicenseInformationDto codedLicenseInformationDto, CancellationToken cancellationToken = default)
    {
      // The main license is whichever row comes first, with no filter or ordering; the DTO's Id is
      // ignored, and at most one row is created here because an existing row is always updated.
      var currentLicense = await Entities.MainLicense.FirstOrDefaultAsync(cancellationToken);
      if (currentLicense != null)
      {
        currentLicense.LicenseData = codedLicenseInformationDto.LicenseData;
      }
      else
      {
        currentLicense = new MainLicense
        {
          LicenseData = codedLicenseInformationDto.LicenseData
        };
        Entities.MainLicense.Add(currentLicense);
      }

      await Entities.SaveChangesAsync(cancellationToken);
      return new CodedLicenseInformationDto(currentLicense.Id, currentLicense.LicenseData);
    }

    /// <inheritdoc />
    public async Task<CodedLicenseInformationDto> GetMainLicenseAsync(CancellationToken cancellationToken = default)
    {
      var license = await Entities.MainLicense.AsNoTracking().FirstOrDefaultAsync(cancellationToken);
      // Returns null when no main license has been stored yet.
      return license == null ? null : new CodedLicenseInformationDto(license.LicenseData) { Id = license.Id };
    }

    public async Task<CodedLicenseInformationDto> DeleteLicenseAsync(long codedLicenseInformationId, CancellationToken cancellationToken = default)
    {
      var codedLicenseInformation = await Entities.License.FirstOrDefaultAsync(x => x.Id == codedLicenseInformationId, cancellationToken);
      if (codedLicenseInformation == null)
      {
        // An unknown Id throws instead of returning null, unlike GetMainLicenseAsync.
        throw new InvalidOperationException($"distribution module with id {codedLicenseInformationId} not found");
      }

      // The DTO is built before removal so the caller receives the deleted license's Id and data.
      var deletedLicense = new CodedLicenseInformationDto(codedLicenseInformation.Id, codedLicenseInformation.LicenseData);

      Entities.License.Remove(codedLicenseInformation);
      await Entities.SaveChangesAsync(cancellationToken);

      return deletedLicense;
    }
  }
}
