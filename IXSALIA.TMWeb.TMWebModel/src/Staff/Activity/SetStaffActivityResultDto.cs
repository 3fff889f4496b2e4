/*
 * Collects the error types raised while setting a staff member's activity and reports success when
 * none were collected. Errors arrive one at a time, through the ErrorTypes setter, or from a
 * preparation result whose error types are mapped onto this type's own values. Duplicates are kept
 * in storage and removed only when the errors are read.
 */
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebModel.Staff.Activity
{
    public class SetStaffActivityResultDto
    {
        private readonly IList<SetStaffActivityErrorType> errorTypes = new List<SetStaffActivityErrorType>();



        public SetStaffActivityResultDto()
        {

        }


        /// <summary>
        /// True only while the list is empty. Any added error, even one added twice, makes it
        /// false.
        /// </summary>
        public bool WasSuccessful => errorTypes.Empty();


        /// <summary>
        /// Reading yields a distinct copy of the stored errors. Assigning appends rather than
        /// replaces, so setting [A] on a result holding [B] leaves both.
        /// </summary>
        public IEnumerable<SetStaffActivityErrorType> ErrorTypes
        {
            get => errorTypes
                .Distinct()
                .ToList();

            set => errorTypes.AddRange(value);
        }

        public void AddSetStaffActivityErrorType(SetStaffActivityErrorType errorType)
        {
            errorTypes.Add(errorType);
        }


        // prepare setting staff activity error types are taken as well

        public void ImportPreparationForSettingStaffActivityResultDto(PreparationForSettingStaffActivityResultDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            // A null error list on the preparation result adds nothing. Otherwise each value is
            // mapped one-to-one, and duplicates are dropped before appending.
            var preparationErrorTypes = dto.ErrorTypes?
                .Select(preparationErrorType => MapPreparationErrorTypeToSetStaffActivityErrorType(preparationErrorType))
                .Distinct()
                .ToList();

            errorTypes.AddRange(preparationErrorTypes ?? Enumerable.Empty<SetStaffActivityErrorType>());
        }

        private static SetStaffActivityErrorType MapPreparationErrorTypeToSetStaffActivityErrorType(PrepareSettingStaffActivityErrorType prepareSettingStaffActivityErrorType)

        {
            // Each listed preparation error has a counterpart of the same name. Any other value
            // throws NotSupportedException, and because ToList runs before AddRange, the import
            // then appends nothing.
            switch (prepareSettingStaffActivityErrorType)
            {
                case PrepareSettingStaffActivityErrorType.InternalError:
                    return SetStaffActivityErrorType.InternalError;
                case PrepareSettingStaffActivityErrorType.CannotCreateNoContractAssignment:
                    return SetStaffActivityErrorType.CannotCreateNoContractAssignment;
                case PrepareSettingStaffActivityErrorType.CannotCreateNoStaffGroupAssignment:
                    return SetStaffActivityErrorType.CannotCreateNoStaffGroupAssignment;
                case PrepareSettingStaffActivityErrorType.CannotCloseTimeAccount:
                    return SetStaffActivityErrorType.CannotCloseTimeAccount;
                case PrepareSettingStaffActivityErrorType.CannotDeleteAssignedUser:
                    return SetStaffActivityErrorType.CannotDeleteAssignedUser;
                case PrepareSettingStaffActivityErrorType.CannotUnassignAsStaffGroupLeaderOrSubstitute:
                    return SetStaffActivityErrorType.CannotUnassignAsStaffGroupLeaderOrSubstitute;
                case PrepareSettingStaffActivityErrorType.CannotUnassignStaffFromWorkingTimeStatusBoards:
                    return SetStaffActivityErrorType.CannotUnassignStaffFromWorkingTimeStatusBoards;
                case PrepareSettingStaffActivityErrorType.StaffHasNoSetLeavingDate:
                    return SetStaffActivityErrorType.StaffHasNoSetLeavingDate;
                case PrepareSettingStaffActivityErrorType.StaffHasSetLeavingDateNotBelongingToPastWorkingDay:
                    return SetStaffActivityErrorType.StaffHasSetLeavingDateNotBelongingToPastWorkingDay;
                default:
                    throw new System.NotSupportedException();
            }
        }

    }



}
