/*
 * Copies the start and end of an ITimeFrame into a serializable pair of moments; a null time frame
 * throws a NullReferenceException.
 */
using System;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The moments from start to end in an answer.
	/// </summary>
	[DataContract]
	public class TimeFrameBindingModel
	{
		public TimeFrameBindingModel()
		{
		}

		public TimeFrameBindingModel(ITimeFrame timeFrame)
		{
			Start = timeFrame.Start;
			End = timeFrame.End;
		}

		[DataMember(Name = nameof(Start))]
		public DateTime Start { get; set; }

		[DataMember(Name = nameof(End))]
		public DateTime End { get; set; }
	}
}
