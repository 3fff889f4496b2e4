using System.Data;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Staff;
using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using IXSALIA.TMWeb.TMWebCoreInterfaces.StaffManagement;
using IXSALIA.TMWeb.TMWebException.PayrollSystemExport;
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.TMWeb.TMWebModel.PayrollSystemExport;
using IXSALIA.TMWeb.TMWebTransaction;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.Core.Staff;

/// <summary>
/// An implementation of the lodas deviant staff number core interface.
/// </summary>
public class LodasDeviantStaffNumberCore : TransactionCore, ILodasDeviantStaffNumberCore
{
    /// <summary>
    /// Defines the minimum value for a deviant staff number.
    /// </summary>
    private const int minDeviantStaffNumber = 1;

    /// <summary>
    /// Defines the maximum value for a deviant staff number.
    /// </summary>
    private const int maxDeviantStaffNumber = 99999;

    /// <summary>
    /// The deviant staff number data accessor.
    /// </summary>
    private readonly IDeviantStaffNumberDataAccessor deviantStaffNumberDataAccessor;

    /// <summary>
    /// The staff core.
    /// </summary>
    private readonly IStaffCore staffCore;

    /// <summary>
    /// Initializes a new instance of the <see cref="LodasDeviantStaffNumberCore"/> class.
    /// </summary>
    /// <param name="deviantStaffNumberDataAccessor">The deviant staff number data accessor.</param>
    /// <param name="staffCore">The staff core.</param>
    public LodasDeviantStaffNumberCore(IDeviantStaffNumberDataAccessor deviantStaffNumberDataAccessor, IStaffCore staffCore)
    {
        this.deviantStaffNumberDataAccessor = deviantStaffNumberDataAccessor;
        this.staffCore = staffCore;
    }

    /// <inheritdoc />
    public LodasDeviantStaffNumberDto GetDeviantStaffNumber(long staffId, PayrollSystemType payrollSystemType)
    {
        // Reuses the batch lookup with a single ID; Single throws unless the accessor returns
        // exactly one entry for that staff member, so the accessor must yield one item per
        // requested ID.
        return this.GetDeviantStaffNumbers(staffId.ToEnumerable()).Single();
    }

    /// <inheritdoc />
    public IEnumerable<LodasDeviantStaffNumberDto> GetDeviantStaffNumbers(IEnumerable<long> staffIds)
    {
        // Only the sequence itself is checked; an empty sequence is passed on to the accessor.
        CheckUtils.EnsureNotNull(staffIds);

        return this.deviantStaffNumberDataAccessor.GetDeviantStaffNumbersForLodas(staffIds);
    }

    /// <inheritdoc />
    public LodasDeviantStaffNumberDto SetDeviantStaffNumber(LodasDeviantStaffNumberDto deviantStaffNumber)
    {
        CheckUtils.EnsureNotNull(deviantStaffNumber);

        // A single update is not wrapped in a transaction here and failures propagate unchanged,
        // unlike the batch method.
        return this.SetDeviantStaffNumberWithoutExceptionHandling(deviantStaffNumber);
    }

    /// <inheritdoc />
    public async Task<IEnumerable<LodasDeviantStaffNumberDto>> SetDeviantStaffNumbersAsync(IEnumerable<LodasDeviantStaffNumberDto> deviantStaffNumbers, CancellationToken cancellationToken = default)
    {
        CheckUtils.EnsureNotNull(deviantStaffNumbers);

        // All entries are stored in one ReadCommitted transaction, so one invalid or failing entry
        // aborts the whole batch rather than leaving part of it saved.
        var result = await this.GenerateTransactionHandlerWrapper(IsolationLevel.ReadCommitted).ExecuteWithTransactionAsync
        (
            async () =>
            {
                IList<LodasDeviantStaffNumberDto> result = new List<LodasDeviantStaffNumberDto>();
                foreach (var deviantStaffNumber in deviantStaffNumbers)
                {
                    try
                    {
                        // Entries are processed in input order and the first failure stops the
                        // loop; later entries are not attempted.
                        result.Add(this.SetDeviantStaffNumberWithoutExceptionHandling(deviantStaffNumber));
                    }
                    catch (Exception ex)
                    {
                        // The staff record is loaded only on failure, so the exception can name
                        // the employee by staff number, forename and surname instead of by
                        // internal ID.
                        var staff = await this.staffCore.GetStaffAsync(deviantStaffNumber.StaffId, cancellationToken);
                        // The original exception is kept as the inner exception; rethrowing inside
                        // the delegate lets the transaction wrapper see the failure.
                        throw new CouldNotUpdateDeviantStaffNumberException($"could not set deviant staff number for lodas", ex, staff.StaffNumber, staff.Forename, staff.Surname);
                    }
                }

                return result;
            }
        );

        return result;
    }

    /// <summary>
    /// Sets the deviant staff number without exception handling.
    /// </summary>
    /// <param name="deviantStaffNumber">The deviant staff number.</param>
    /// <returns>the set deviant staff number dto</returns>
    private LodasDeviantStaffNumberDto SetDeviantStaffNumberWithoutExceptionHandling(LodasDeviantStaffNumberDto deviantStaffNumber)
    {
        // Validation always runs before the write, so the accessor never receives a number outside
        // the allowed range.
        this.ValidateDeviantStaffNumber(deviantStaffNumber);

        return this.deviantStaffNumberDataAccessor.SetDeviantStaffNumberForLodas(deviantStaffNumber);
    }

    /// <summary>
    /// Validates the deviant staff number.
    /// </summary>
    /// <param name="deviantStaffNumber">The deviant staff number.</param>
    private void ValidateDeviantStaffNumber(LodasDeviantStaffNumberDto deviantStaffNumber)
    {
        CheckUtils.EnsureNotNull(deviantStaffNumber);

        // Both bounds are inclusive: 1 and 99999 are accepted, while 0 and 100000 are rejected.
        if (deviantStaffNumber.DeviantStaffNumber is < minDeviantStaffNumber or > maxDeviantStaffNumber)
        {
            throw new DeviantStaffNumberInvalidException($"deviant staff number for lodas is invalid (min: {minDeviantStaffNumber}, max: {maxDeviantStaffNumber}, value: {deviantStaffNumber.DeviantStaffNumber})");
        }
    }
}
