/*
 * Represents a staff group with its type id, leadership and substitute ids, contact data, comment,
 * active flag and history of higher-ranked groups. It is built from the StaffGroup entity or
 * copied from another instance. Equals and GetHashCode use only Id, so two instances with the same
 * Id count as the same group in sets and dictionaries even if other values differ.
 * ToMinimumStaffGroupDto produces the short form that GroupMandatoryOvertimeDto holds.
 */
using System;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.Staff.StaffGroup;
using IXSALIA.TMWeb.TMWebEntityModel.StaffGroupManagement;

namespace IXSALIA.TMWeb.TMWebStaffGrouping.Extension.Model
{
	public class StaffGroupDto
	{
	    public StaffGroupDto(StaffGroupTypeDto definition) : this(definition.Id)
	    {
	    }

		public StaffGroupDto(long staffGroupTypeId)
		{
			StaffGroupTypeId = staffGroupTypeId;
		    // A new group gets a fresh history object here, since the property's setter is private
		    // and callers cannot set it.
		    HigherRankedStaffGroupHistory = new HigherRankedStaffGroupHistoryDto();
		}

        public StaffGroupDto(StaffGroupDto staffGroup)
        {
            ImportDto(staffGroup);
        }

		public long Id { get; set; }
		public long StaffGroupTypeId { get; set; }
        public string Name { get; set; }
        public long LeadershipId { get; set; }
		public long SubstituteId { get; set; }
        public string EMail { get; set; }
		public string Comment { get; set; }
        public HigherRankedStaffGroupHistoryDto HigherRankedStaffGroupHistory { get; private set; }
		public bool IsActive { get; set; }
        public long Number { get; set; }

	    public override bool Equals(object obj)
	    {
	        if (ReferenceEquals(null, obj)) return false;
            var groupDto = obj as StaffGroupDto;
	        // Anything that is not a StaffGroupDto is unequal; otherwise only Id is compared.
	        return ReferenceEquals(null, groupDto) ? false : Id == groupDto.Id;
	    }

        public override int GetHashCode()
	    {
	        // For example, Id 5 gives 13 + 5 * 11 = 68; equal Ids always give equal hashes, as
	        // Equals requires.
	        return (13 + Id.GetHashCode()*11);
	    }
        public static StaffGroupDto ParseFromEntity(StaffGroup entity)
	    {
	        // A null entity yields null rather than an exception, which lets callers parse
	        // optional groups.
	        if (entity == null)
	        {
	            return null;
	        }

	        // Only the type's Id is kept; the type is read from the entity, so StaffGroupType must
	        // be loaded.
	        var staffGroupType = StaffGroupTypeDto.ParseFromEntity(entity.StaffGroupType);
            // Missing LeadershipId or SubstituteId becomes 0, so 0 stands for "none" in this DTO;
            // the history can be set here because the private setter is accessible inside the
            // class.
            return new StaffGroupDto(staffGroupType.Id)
	        {
                Comment = entity.Comment,
                EMail = entity.EMail,
                Id = entity.Id,
	            LeadershipId = entity.LeadershipId ?? 0,
                HigherRankedStaffGroupHistory = HigherRankedStaffGroupHistoryDto.ParseFromEntity(entity.HigherRankedStaffGroupHistory),
                Name = entity.Name,
                SubstituteId = entity.SubstituteId ?? 0,
                IsActive = entity.IsActive,
	            Number = entity.Number
	        };
	    }

	    public override string ToString()
	    {
	        // For example, Number 12 and Name "Team A" give "12: Team A".
	        return String.Format("{0}: {1}", Number, Name);
	    }

	    public MinimumStaffGroupDto ToMinimumStaffGroupDto()
	    {
	        return new MinimumStaffGroupDto()
	        {
	            StaffGroupId = Id,
	            Name = Name,
	            TypeId = StaffGroupTypeId,
                Number = Number
	        };
	    }

        private void ImportDto(StaffGroupDto staffGroup)
        {
            CheckUtils.EnsureNotNull(staffGroup);

            Comment = staffGroup.Comment;
            EMail = staffGroup.EMail;
            // The source's history object is assigned directly rather than rebuilt.
            HigherRankedStaffGroupHistory = staffGroup.HigherRankedStaffGroupHistory;
            Id = staffGroup.Id;
            LeadershipId = staffGroup.LeadershipId;
            Name = staffGroup.Name;
            StaffGroupTypeId = staffGroup.StaffGroupTypeId;
            SubstituteId = staffGroup.SubstituteId;
            IsActive = staffGroup.IsActive;
            Number = staffGroup.Number;
        }
	}
}
