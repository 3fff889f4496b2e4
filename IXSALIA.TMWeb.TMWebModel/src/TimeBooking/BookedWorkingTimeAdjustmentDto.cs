/*
 * One step of a booked working time adjustment: its position, the frames before, after and
 * adjusted, a correction and a reason. Equality and hashing cover all six fields.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.TimeBooking {
    public class BookedWorkingTimeAdjustmentDto : IEquatable<BookedWorkingTimeAdjustmentDto> {

        public BookedWorkingTimeAdjustmentDto() {
        }

        public int Position { get; set; }

        public ITimeFrame Before { get; set; }

        public ITimeFrame After { get; set; }

        public ITimeFrame Adjusted { get; set; }
        
        public TimeSpan Correction { get; set; }

        public AdjustmentReasonType ReasonOfAdjustment { get; set; }

        /// <summary>
        /// Instances of this type go to the typed overload. Anything else, including null, falls
        /// back to object reference equality, which gives false.
        /// </summary>
        public override bool Equals(Object obj) {
            var typedObj = obj as BookedWorkingTimeAdjustmentDto;
            if (typedObj != null) {
                return this.Equals(typedObj);
            }
            return base.Equals(obj);
        }

        public bool Equals(BookedWorkingTimeAdjustmentDto other) {
            // No == operator is overloaded here, so this is a reference check; the same instance
            // returns true at once.
            if (other == this) {
                return true;
            }
            if (other == null) {
                return false;
            }

            // Frames are compared with object.Equals, so two null frames count as equal and a null
            // frame never equals a non-null one.
            return this.Position == other.Position
                && object.Equals(this.Before, other.Before)
                && object.Equals(this.After, other.After)
                && object.Equals(this.Adjusted, other.Adjusted)
                && this.Correction == other.Correction
                && this.ReasonOfAdjustment == other.ReasonOfAdjustment;
        }

        public override Int32 GetHashCode() {
            Int32 hash = 11;
            // Folds each field into the hash as hash + hash * fieldHash, with a factor of 13 for
            // the value fields. A null frame adds 0 and leaves the hash unchanged. For example,
            // Position 0 keeps the hash at 11 + 11 * 0 * 13 = 11.
            hash = hash + hash * this.Position.GetHashCode() * 13;
            hash = hash + hash * (this.Before?.GetHashCode() ?? 0);
            hash = hash + hash * (this.After?.GetHashCode() ?? 0);
            hash = hash + hash * (this.Adjusted?.GetHashCode() ?? 0);
            hash = hash + hash * this.Correction.GetHashCode() * 13;
            hash = hash + hash * this.ReasonOfAdjustment.GetHashCode() * 13;
            return hash;
        }
        
    }
}
