/*
 * Sync values for an absence day result, Full or Half; zero matches neither.
 */
using System;

namespace IXSALIA.Plus7.Model.Dto.Absence
{
    public enum AbsenceDayEvaluationResultSyncType
    {
        Full = 1,
        Half = 2
    }
}
