/*
 * Abstract base for a break produced by evaluation, defined by a time frame and a break type.
 * Equality and the hash code both use the frame and the type, so breaks can be matched by content.
 * The protected factory turns a set of time frames into concrete break objects of one type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebModel.Break
{
    public abstract class EvaluatedBreakDto : ITimeFrameProvider, IEquatable<EvaluatedBreakDto>
    {
        protected EvaluatedBreakDto()
        {
        }

        protected EvaluatedBreakDto(ITimeFrame breakAsTimeFrame, BreakType breakType)
        {
            TimeFrame = breakAsTimeFrame;
            BreakType = breakType;
        }

        public ITimeFrame TimeFrame { get; set; }

        public BreakType BreakType { get; set; }

        public TimeSpan Duration
        {
            // A break without a frame has zero duration.
            get { return TimeFrame?.Duration ?? TimeSpan.Zero; }
        }

        protected static IEnumerable<EvaluatedBreakDtoT> GenerateEvaluatedBreakDtosFromTimeFrames<EvaluatedBreakDtoT>(
            IEnumerable<ITimeFrame> timeFrames, BreakType breakType)
            where EvaluatedBreakDtoT : EvaluatedBreakDto, new()
        {
            return timeFrames.Select(
                timeFrame => new EvaluatedBreakDtoT
                             {
                                 TimeFrame = timeFrame,
                                 BreakType = breakType
                             })
                             .ToList();
        }

        public ITimeFrame ToTimeFrame()
        {
            return TimeFrame;
        }

        public override bool Equals(object obj)
        {
            var evaluatedBreakDto = obj as EvaluatedBreakDto;
            if (evaluatedBreakDto != null)
            {
                return Equals(evaluatedBreakDto);
            }

            // Here obj is either null or not an EvaluatedBreakDto, so reference equality always
            // gives false.
            return base.Equals(obj);
        }

        public bool Equals(EvaluatedBreakDto other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            // The concrete subclass is not compared, so two different break subclasses with the
            // same frame and type are equal; a null TimeFrame on this instance throws here.
            return TimeFrame.Equals(other.TimeFrame) && BreakType == other.BreakType;
        }

        public override int GetHashCode()
        {
            return 13 + TimeFrame.GetHashCode() * 11 + BreakType.GetHashCode() * 11;
        }

        public override string ToString()
        {
            return string.Format("Break type: {0}: {1}", BreakType.GetNameOfValue(), TimeFrame);
        }
    }
}
