using Itenso.TimePeriod;
using System;

namespace IXSALIA.TMWeb.TMWebModel.Absence.Evaluation.Processing
{
    /// <summary>
    /// Identifies the absence an evaluation comes from: its kind, its id, the staff member and its
    /// day range. Two sources are equal when all of these are equal.
    /// </summary>
    public class AbsenceCalculationBaseSourceDto : IEquatable<AbsenceCalculationBaseSourceDto>
    {
        public AbsenceCalculationBaseSourceDto()
        {
        }

        public AbsenceCalculationBaseSourceDto(AbsenceCalculationBaseSourceType type, long baseId, long staffId, Date firstDay, Date lastDay)
        {
            Type = type;
            BaseId = baseId;
            StaffId = staffId;
            FirstDay = firstDay;
            LastDay = lastDay;
        }

        public AbsenceCalculationBaseSourceType Type { get; set; }

        /// <summary>
        /// Id of the absence the evaluation comes from.
        /// </summary>
        public long BaseId { get; set; }

        /// <summary>
        /// The same value as <see cref="BaseId"/>.
        /// </summary>
        public long AbsenceId
        {
            get { return BaseId; }
            set { BaseId = value; }
        }

        public long StaffId { get; set; }

        public Date FirstDay { get; set; }

        public Date LastDay { get; set; }

        public bool Equals(AbsenceCalculationBaseSourceDto other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type == other.Type &&
                   BaseId == other.BaseId &&
                   StaffId == other.StaffId &&
                   FirstDay == other.FirstDay &&
                   LastDay == other.LastDay;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AbsenceCalculationBaseSourceDto);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Type.GetHashCode();
                hash = hash * 23 + BaseId.GetHashCode();
                hash = hash * 23 + StaffId.GetHashCode();
                hash = hash * 23 + FirstDay.GetHashCode();
                return hash * 23 + LastDay.GetHashCode();
            }
        }
    }
}
