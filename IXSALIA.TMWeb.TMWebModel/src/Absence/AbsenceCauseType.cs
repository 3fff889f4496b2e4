/*
 * Absence cause kinds with explicit numbers: CustomAbsenceCause is 1, and the named causes run
 * without gaps from Leave (10) to HomeOffice (29). The values 2 to 9 are unused, and 0 names no
 * member.
 */
namespace IXSALIA.TMWeb.TMWebModel.Absence
{
    public enum AbsenceCauseType
    {
        CustomAbsenceCause = 1,

        Leave = 10,

        SpecialLeave = 11,

        OfficialTrip = 12,

        Training = 13,

        Illness = 14,

        IllnessWithoutPaymentContinuation = 15,

        VocationalSchool = 16,

        Unemployable = 17,

        WithoutExcuse = 18,

        TheCure = 19,

        OvertimeCompensation = 20,

        Flexday = 21,

        MaternityProtection = 22,

        IllnessOfChild = 23,

        ParentalLeave = 24,

        ShortTimeWorking = 25,

        UnpaidLeave = 26,

        Consultation = 27,

        Holiday = 28,

        HomeOffice = 29,
    }
}
