/*
 * Reports that a staff group type is still assigned to a hierarchy. The stored ids and name feed
 * both the message and the error parameters.
 */
using IXSALIA.TMWeb.TMWebException.Parameter;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebException.StaffGroupManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffGroupTypeIsAssignedToHierarchyException : TMWebBaseException
    {
        private readonly long staffGroupTypeId;
        private readonly long hierarchyId;
        private readonly string hierarchyName;

        public StaffGroupTypeIsAssignedToHierarchyException(long staffGroupTypeId, long hierarchyId, string hierarchyName) : base(ExceptionType.StaffGroupTypeIsAssignedToHierarchyException)
        {
            this.staffGroupTypeId = staffGroupTypeId;
            this.hierarchyId = hierarchyId;
            this.hierarchyName = hierarchyName;
        }

        /// <summary>
        /// Built from the stored fields on each read, since no message goes to the base
        /// constructor. A null hierarchy name prints as empty.
        /// </summary>
        public override string Message => $"Staff group type with id {staffGroupTypeId} is still assigned to hierarchy with id {hierarchyId} and name {hierarchyName}. ";
        
        /// <summary>
        /// Exposes only the hierarchy id and name. The staff group type id appears only in the
        /// message.
        /// </summary>
        public override IEnumerable<BaseErrorParameter> Parameters => new List<BaseErrorParameter>
        {
            new IdAndNameErrorParameter(hierarchyId, hierarchyName)
        };
    }
}
