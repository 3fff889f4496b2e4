using System.Collections.Generic;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.Contract {
	/** <summary> Thrown when there was no work schedule for the first day in query range and either no work schedule at all was passed or the contract's work schedule was null. </summary> */
	public class PreferedWorkScheduleForContractCannotBeDeterminedException : TMWebBaseException {
		/// <summary>
		/// With the parameterless constructor this stays 0 and contractName stays null.
		/// </summary>
		readonly long contractId;
		readonly string contractName;

		public PreferedWorkScheduleForContractCannotBeDeterminedException() : base( ExceptionType.PreferedWorkScheduleForContractCannotBeDetermined ) { }

		public PreferedWorkScheduleForContractCannotBeDeterminedException( long contractId, string contractName ) : this() {
			this.contractId = contractId;
			this.contractName = contractName;
		}

		/// <summary>
		/// A nonzero id means a contract was given. A contract whose real id is 0 reads as not
		/// available.
		/// </summary>
		public bool IsContractAvailableButNoWorkSchedule {
			get {
				return contractId != 0;
			}
		}

		/// <summary>
		/// This always yields one IdAndName parameter, even when no contract was given, in which
		/// case it holds 0 and null.
		/// </summary>
		public override IEnumerable<BaseErrorParameter> Parameters {
			get {
				return new List<BaseErrorParameter> { new IdAndNameErrorParameter( contractId, contractName ) };
			}
		}
	}
}
