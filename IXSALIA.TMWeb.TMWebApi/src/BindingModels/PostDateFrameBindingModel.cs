using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.TMWeb.TMWebException.General;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels
{
	/// <summary>
	/// The days from the first to the last date (both included) in a request body.
	/// </summary>
	[DataContract]
	public class PostDateFrameBindingModel
	{
		[Required]
		[DataMember(Name = nameof(FirstDate))]
		public PostDateBindingModel FirstDate { get; set; }

		[Required]
		[DataMember(Name = nameof(LastDate))]
		public PostDateBindingModel LastDate { get; set; }

		/// <summary>
		/// A missing date gives <see cref="ParametersAreInvalidException"/>.
		/// </summary>
		public IDateFrame ToDateFrame()
		{
			if (FirstDate == null || LastDate == null)
			{
				throw new ParametersAreInvalidException("first and last date must be set");
			}

			return new DateFrame(FirstDate.ToItensoDate(), LastDate.ToItensoDate());
		}
	}
}
