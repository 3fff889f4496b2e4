/*
 * Three shift group DTOs: a minimal read form, a derived form that can produce the calculation
 * DTO, and a summary of the sequence definition a group uses. The minimal form copies id, schedule
 * id, name and number, plus the optional sequence definition and start. IsCompletelyConfigured is
 * not filled from the entity, so it stays false unless a caller sets it.
 */
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils;
using IXSALIA.TMWeb.TMWebEntityModel.Shift.Schedule.Group;
using IXSALIA.TMWeb.TMWebEntityModel.Schedules.Shift.SequenceDefinition;

using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebShift.Extension.Model.Schedule.Group
{
	public class GetMinimumShiftGroupDto
	{
		public GetMinimumShiftGroupDto()
		{
		}

		public GetMinimumShiftGroupDto(ShiftGroupEntity entity)
		{
			ImportEntity(entity);
		}

		public long Id { get; set; }

		public long ShiftScheduleId { get; set; }

		public string Name { get; set; }

		public long Number { get; set; }

		public MinimumAssignedShiftSequenceDefinitionOfShiftGroupDto ShiftSequenceDefinition { get; set; }

		public Date? SequenceStartDate { get; set; }

		public bool IsCompletelyConfigured { get; set; }

		protected void ImportEntity(ShiftGroupEntity entity)
		{
			IXSALIA.Library.Utils.Common.CheckUtils.EnsureNotNull(entity);

			Id = entity.Id;
			ShiftScheduleId = entity.ShiftScheduleId;
			Name = entity.Name;
			Number = entity.Number;

			// Both stay null when the entity has no sequence definition or no start date.
			ShiftSequenceDefinition = entity.ShiftSequenceDefinition != null ? new MinimumAssignedShiftSequenceDefinitionOfShiftGroupDto(entity.ShiftSequenceDefinition) : null;
			SequenceStartDate = entity.SequenceStartDate?.ToItensoDate();
		}
	}


	public class GetShiftGroupDto : GetMinimumShiftGroupDto
	{
		public GetShiftGroupDto()
		{
		}

		/// <summary>
		/// Runs the private ImportEntity below, which only forwards to the base import.
		/// </summary>
		public GetShiftGroupDto(ShiftGroupEntity entity)
		{
			ImportEntity(entity);
		}

		/// <summary>
		/// Uses the passed schedule id rather than the ShiftScheduleId property. For example, with
		/// Id 4 and argument 9, the result carries schedule 9 whatever the property holds.
		/// </summary>
		public TMWebModel.Schedules.Shift.CalculationShiftGroupDto ToCalculationDto(long shiftScheduleId)
		{
			var calculationShiftGroup = new TMWebModel.Schedules.Shift.CalculationShiftGroupDto()
			{
				Id = Id,
				Name = Name,
				Number = Number,
				ShiftScheduleId = shiftScheduleId
			};

			return calculationShiftGroup;
		}

		/// <summary>
		/// The new modifier hides the protected base method; it adds no mapping of its own.
		/// </summary>
		private new void ImportEntity(ShiftGroupEntity entity)
		{
			base.ImportEntity(entity);
		}
	}


	public class MinimumAssignedShiftSequenceDefinitionOfShiftGroupDto
	{
		public MinimumAssignedShiftSequenceDefinitionOfShiftGroupDto()
		{
		}

		/// <summary>
		/// Copies id, name, number and sequence duration; the entity must not be null.
		/// </summary>
		public MinimumAssignedShiftSequenceDefinitionOfShiftGroupDto(ShiftSequenceDefinitionEntity entity)
		{
			ImportEntity(entity);
		}

		public long Id { get; set; }

		public string Name { get; set; }

		public long Number { get; set; }

		public int SequenceDuration { get; set; }

		private void ImportEntity(ShiftSequenceDefinitionEntity entity)
		{
			IXSALIA.Library.Utils.Common.CheckUtils.EnsureNotNull(entity);

			Id = entity.Id;
			Name = entity.Name;
			Number = entity.Number;

			SequenceDuration = entity.SequenceDuration;
		}
	}
}
