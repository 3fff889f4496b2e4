/*
 * Answer model for the id, name and abbreviation of the absence cause shown in an absence change
 * history entry, copied from a MinimumAbsenceCauseDto.
 */
using System.Runtime.Serialization;
using IXSALIA.TMWeb.TMWebModel.Absence;

namespace IXSALIA.TMWeb.TMWebApi.BindingModels.ChangeHistory.Absence
{
	/// <summary>
	/// The absence cause of a changed absence.
	/// </summary>
	[DataContract]
	public class AbsenceCauseOfChangeOfAbsenceBindingModel
	{
		public AbsenceCauseOfChangeOfAbsenceBindingModel()
		{
		}

		public AbsenceCauseOfChangeOfAbsenceBindingModel(MinimumAbsenceCauseDto absenceCause)
		{
			// The dto's members are read directly, so the cause must not be null.
			Id = absenceCause.Id;
			Name = absenceCause.Name;
			Abbreviation = absenceCause.Abbreviation;
		}

		[DataMember(Name = nameof(Id))]
		public long Id { get; set; }

		[DataMember(Name = nameof(Name))]
		public string Name { get; set; }

		[DataMember(Name = nameof(Abbreviation))]
		public string Abbreviation { get; set; }
	}
}
