/*
 * Signals a failed staff-number update. It keeps the cause as the inner exception and packs the
 * staff number, forename and surname into one StaffErrorParameter.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.PayrollSystemExport
{
    public class CouldNotUpdateDeviantStaffNumberException : TMWebBaseException
    {
        private readonly StaffErrorParameter staffErrorParameter;

        public CouldNotUpdateDeviantStaffNumberException(string message, Exception innerException, long staffNumber, string staffForename, string staffSurname)
            : base(ExceptionType.CouldNotUpdateDeviantStaffNumberException, message, innerException)
        {
            this.staffErrorParameter = new StaffErrorParameter(staffNumber, staffForename, staffSurname);
        }

        /// <summary>
        /// Builds a new one-element array on every read, always holding the parameter created in
        /// the constructor.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => new[] { staffErrorParameter };
    }
}
