/*
 * Reports that the staff number and identification token are already taken. Only the exception
 * type is passed to the base.
 */
namespace IXSALIA.TMWeb.TMWebException.StaffManagement
{
    using ExceptionType = TMWebException.ExceptionType;

    public class StaffNumberAndIdentificationTokenAlreadyTakenException : TMWebBaseException
    {
        public StaffNumberAndIdentificationTokenAlreadyTakenException() : base(ExceptionType.StaffNumberAndIdentificationTokenAlreadyTakenException) { }
    }
}
