/*
 * Error of the program whose parameters depend on the constructor used: none, only a closing day,
 * or a staff member followed by that closing day.
 */
using System.Collections.Generic;

using Itenso.TimePeriod;

using IXSALIA.TMWeb.TMWebException.Parameter;

namespace IXSALIA.TMWeb.TMWebException.TimeAccount {
	/// <summary>
	/// Reports, as far as they are known, the staff member first and then the closing date of the
	/// time account.
	/// </summary>
	public class DataCannotBeEditedInClosedTimeAccountTimeRangeException : TMWebBaseException {
		/// <summary>
		/// Nullable so that the parameterless constructor leaves it unset and Parameters then
		/// leaves the day out.
		/// </summary>
		readonly Date? closingDate;
		readonly StaffErrorParameter staff;

		public DataCannotBeEditedInClosedTimeAccountTimeRangeException() : base( ExceptionType.DataCannotBeEditedInClosedTimeAccountTimeRange ) { }

		public DataCannotBeEditedInClosedTimeAccountTimeRangeException( Date closingDate ) : this() {
			this.closingDate = closingDate;
		}

		/// <summary>
		/// Chains through the date constructor, so the type code and closing date are set before
		/// the staff parameter.
		/// </summary>
		public DataCannotBeEditedInClosedTimeAccountTimeRangeException( Date closingDate, string forename, string surname, long staffNumber ) : this( closingDate ) {
			staff = new StaffErrorParameter( staffNumber, forename, surname );
		}

		public override IEnumerable<BaseErrorParameter> Parameters {
			get {
				// Built anew on each read; a bare instance returns an empty list.
				var parameters = new List<BaseErrorParameter>();
				if( staff != null ) {
					parameters.Add( staff );
				}
				if( closingDate != null ) {
					parameters.Add( new DayErrorParameter( closingDate.Value ) );
				}
				return parameters;
			}
		}
	}
}
