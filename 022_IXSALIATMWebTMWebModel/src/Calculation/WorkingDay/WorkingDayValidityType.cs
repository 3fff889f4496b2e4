namespace IXSALIA.TMWeb.TMWebModel.Calculation.WorkingDay
{
    public enum WorkingDayValidityType
    {
        Valid = 0,
        ContractIsNotAvailable = 100,
        WorkScheduleForContractIsNotAvailable = 200,
        NoAssignedShiftGroupForShiftSchedule = 300,
        InvalidAssignedShiftGroupForShiftSchedule = 301,
        NoShiftWorker = 302
    }
}
