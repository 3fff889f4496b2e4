/*
 * Pairs an absence cause with its day evaluation result and the credited hours, held as a long.
 */
namespace IXSALIA.Plus7.Model.Dto.Absence
{
    public class EvaluatedAbsenceSyncDto
    {
        public AbsenceCauseSyncDto AbsenceCause { get; set; }
        public AbsenceDayEvaluationResultSyncType DayEvaluation { get; set; }
        public long CreditedHours { get; set; }
    }
}
