/*
 * Reports that a shift schedule cannot be set on a contract because staff who are not licensed as
 * shift workers hold that contract. The message is built by a static helper and listed ids are
 * included.
 */
using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.Shift
{
    using ExceptionType = TMWebException.ExceptionType;

    public class ContractCannotSetShiftScheduleIfAssignedToNonShiftWorkersException
      : TMWebBaseException
    {
        public ContractCannotSetShiftScheduleIfAssignedToNonShiftWorkersException(long contractId,
          IEnumerable<long> staffWithContractIds)
          : base(ExceptionType.ContractCannotSetShiftScheduleIfAssignedToNonShiftWorkersException,
            GenerateMessage(contractId, staffWithContractIds))
        {
        }

        /// <summary>
        /// Must be static because it runs inside the base constructor call. It joins the ids with
        /// commas, so ids 4, 7 and 9 give "4, 7, 9".
        /// </summary>
        private static string GenerateMessage(long contractId, IEnumerable<long> staffWithContractIds)
        {
            // A null sequence makes the constructor throw ArgumentNullException instead of
            // producing this exception. An empty sequence leaves nothing after the equals sign.
            if (staffWithContractIds == null)
            {
                throw new ArgumentNullException(nameof(staffWithContractIds));
            }

            return
              $"A shift schedule cannot be set for contract with id {contractId}, because there are assigned staff who are not licensed as shift workers (ids of staff with the assigned contract = {string.Join(", ", staffWithContractIds)}).";
        }
    }
}
