/*
 * Request model that selects one calendar year by its number.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.Selection
{
	/// <summary>
	/// Selects a calendar year.
	/// </summary>
	[DataContract]
	public class YearSelection
	{
		[Required]
		[DataMember(Name = nameof(Year))]
		public int Year { get; set; }
	}
}
