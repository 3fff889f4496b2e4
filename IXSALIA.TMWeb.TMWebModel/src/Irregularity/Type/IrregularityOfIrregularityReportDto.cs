/*
 * Base for every irregularity entry: its type is fixed at construction and cannot change, while
 * the staff and working day are settable. Equality and hashing use only the working day and the
 * staff. As a result, two entries on the same staff and day compare equal even when their types or
 * subclass data differ.
 */
using System;
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Irregularity.Type
{
    public class IrregularityOfIrregularityReportDto : IEquatable<IrregularityOfIrregularityReportDto>
    {
        public IrregularityOfIrregularityReportDto(IrregularityType type)
        {
            Type = type;
        }

        public IrregularityType Type { get; }

        public Int64 StaffId { get; set; }

        public Date WorkingDay { get; set; }

        public override bool Equals(Object obj)
        {
            var other = obj as IrregularityOfIrregularityReportDto;
            if (other != null)
            {
                return Equals(other);
            }

            // Reached for null or for objects that are not entries; falls back to reference
            // equality, which gives false for both.
            return base.Equals(obj);
        }

        public bool Equals(IrregularityOfIrregularityReportDto other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other is null)
            {
                return false;
            }

            return WorkingDay == other.WorkingDay && StaffId == other.StaffId;
        }

        public override Int32 GetHashCode()
        {
            // Built from the same two fields as Equals, so equal entries always hash alike.
            return 11
                   + (WorkingDay.GetHashCode() * 11)
                   + (StaffId.GetHashCode() * 11);
        }
    }
}
