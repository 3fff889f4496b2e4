using IXSALIA.TMWeb.PayrollSystemExport.Extension.Model.Staff;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.PayrollSystemExport.Extension.DatabaseAccessor.Interfaces.Staff
{
    /// <summary>
    ///     The database accessor interface for deviant staff numbers.
    /// </summary>
    public interface IDeviantStaffNumberDataAccessor
    {
        /// <summary>
        ///     Gets the deviant staff numbers for Dalug.
        /// </summary>
        /// <param name="staffIds">The ids of the staff members whose deviant staff numbers should be returned.</param>
        /// <returns>The deviant staff numbers.</returns>
        IEnumerable<DalugDeviantStaffNumberDto> GetDeviantStaffNumbersForDalug(IEnumerable<long> staffIds);

        /// <summary>
        ///     Sets the deviant staff number for dalug without touching the IsUpdate-Flag.
        /// </summary>
        /// <param name="deviantStaffNumberDto">The deviant staff number DTO to set.</param>
        /// <returns>The set deviant staff number.</returns>
        DalugDeviantStaffNumberDto SetDeviantStaffNumberForDalug(DalugDeviantStaffNumberDto deviantStaffNumberDto);

        /// <summary>
        ///     Gets the deviant staff numbers for Lodas.
        /// </summary>
        /// <param name="staffIds">The ids of the staff members whose deviant staff numbers should be returned.</param>
        /// <returns>The deviant staff numbers.</returns>
        IEnumerable<LodasDeviantStaffNumberDto> GetDeviantStaffNumbersForLodas(IEnumerable<long> staffIds);

        /// <summary>
        ///     Sets the deviant staff number for Lodas.
        /// </summary>
        /// <param name="deviantStaffNumberDto">The deviant staff number DTO to set.</param>
        /// <returns>The set deviant staff number.</returns>
        LodasDeviantStaffNumberDto SetDeviantStaffNumberForLodas(LodasDeviantStaffNumberDto deviantStaffNumberDto);

        /// <summary>
        ///     Gets the deviant staff numbers for Lexware.
        /// </summary>
        /// <param name="staffIds">The ids of the staff members whose deviant staff numbers should be returned.</param>
        /// <returns>The deviant staff numbers.</returns>
        IEnumerable<LexwareDeviantStaffNumberDto> GetDeviantStaffNumbersForLexware(IEnumerable<long> staffIds);

        /// <summary>
        ///     Sets the deviant staff number for Lexware.
        /// </summary>
        /// <param name="deviantStaffNumberDto">The deviant staff number DTO to set.</param>
        /// <returns>The set deviant staff number.</returns>
        LexwareDeviantStaffNumberDto SetDeviantStaffNumberForLexware(LexwareDeviantStaffNumberDto deviantStaffNumberDto);
    }
}
