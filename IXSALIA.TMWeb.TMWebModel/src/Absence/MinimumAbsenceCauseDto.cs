/*
 * Minimal description of an absence cause. Its equality and hash code depend only on Id, so two
 * instances with the same Id are equal even if their names, colors or flags differ.
 */
using System;
using System.Drawing;

namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    [Serializable]
    public class MinimumAbsenceCauseDto : IEquatable<MinimumAbsenceCauseDto>
    {
        public MinimumAbsenceCauseDto()
        {
        }

        public long Id { get; set; }

        public AbsenceCauseType Type { get; set; }

        public string Name { get; set; }

        public string Abbreviation { get; set; }

        public Color Color { get; set; }

        public bool IsOnlyInformational { get; set; }

        public bool IsRelevantForLeaveCalculation { get; set; }

        public bool Equals(MinimumAbsenceCauseDto other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only Id counts, so two instances that both still have the default Id of zero compare
            // equal.
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            var other = obj as MinimumAbsenceCauseDto;

            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Example: for Id 2 the long hash is 2, which gives 13 + 2 * 11 = 35.
            return 13 + Id.GetHashCode() * 11;
        }
    }
}
