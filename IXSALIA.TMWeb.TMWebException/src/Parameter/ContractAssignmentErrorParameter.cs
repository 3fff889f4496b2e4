/*
 * Describes one contract assignment as an error parameter. Every property is set after
 * construction, and ContractId is nullable so it can stay unset.
 */
using System;

namespace IXSALIA.TMWeb.TMWebException.Parameter {
	public class ContractAssignmentErrorParameter : BaseErrorParameter {
		public ContractAssignmentErrorParameter() : base( ErrorParameterType.ContractAssignment ) {
		}

		public DateTime StartOfAssignment {
			get;
			set;
		}

		public long StaffNumber {
			get;
			set;
		}

		public string StaffFirstName {
			get;
			set;
		}

		public string StaffLastName {
			get;
			set;
		}

		public long? ContractId {
			get;
			set;
		}

		public string ContractName {
			get;
			set;
		}
	}
}
