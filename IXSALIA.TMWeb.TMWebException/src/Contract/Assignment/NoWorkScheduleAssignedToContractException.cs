/*
 * Reports that a contract has no work schedule assigned. It keeps the contract's id and name, uses
 * them both in the message and as an id-and-name parameter, and can wrap an inner exception.
 */
namespace IXSALIA.TMWeb.TMWebException.Contract.Assignment
{
    using IXSALIA.TMWeb.TMWebException.Parameter;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>   Exception indicating that no work schedule
    ///             is assigned to the contract.
    /// </summary>
    public class NoWorkScheduleAssignedToContractException : TMWebBaseException
    {
        private readonly long contractId;
        private readonly string contractName;

        /// <summary>
        /// Chains with a null inner exception, so the message and stored fields come from the other
        /// constructor in every case.
        /// </summary>
        public NoWorkScheduleAssignedToContractException(long contractId, string contractName)
            : this(contractId, contractName, null)
        {
        }

        public NoWorkScheduleAssignedToContractException(long contractId, string contractName, Exception innerException)
            : base(ExceptionType.NoWorkScheduleAssignedToContract, GenerateExceptionMessage(contractId, contractName), innerException)
        {
            this.contractId = contractId;
            this.contractName = contractName;
        }

        public override IEnumerable<BaseErrorParameter> Parameters 
        { 
            get
            {
                // Each read returns a new list with exactly one id-and-name parameter.
                return new BaseErrorParameter[] { new IdAndNameErrorParameter(contractId, contractName) }.ToList();
            }
        }

        /// <summary>
        /// Static because it runs inside the base-constructor call, before any instance fields are
        /// set. For id 5 and name "A", it returns: contract "A" (id: 5) has no assigned work
        /// schedule.
        /// </summary>
        private static string GenerateExceptionMessage(long contractId, string contractName)
        {
            return string.Format(
                "contract \"{0}\" (id: {1}) has no assigned work schedule", contractName, contractId);
        }
    }
}
