using System;
using IXSALIA.TMWeb.TMWebCoreInterfaces.Calculation;
using IXSALIA.TMWeb.TMWebModel.Leave;
using Itenso.TimePeriod;
using IXSALIA.Library.Utils.Common;

namespace IXSALIA.TMWeb.TMWebCore.Calculation
{
    public class StaffCalculationCore : IStaffCalculationCore
    {
        #region CTORS

        public StaffCalculationCore()
        {
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Counts whole service years completed by the due date; the due-date type picks 1 January
        /// or 31 December of the given year.
        /// </summary>
        public int CalculateYearsOfSeniority(Date commencementOfWorkDate, int year, StaffSeniorityDueDateType seniorityDueDateType)
        {
            DateTime enddate;

            // Sonderfunktion Dienstjahre:
            // Mit einem frei definierbaren Stichtag (31.12. oder 01.01.) wird bei jeder Fachangestellten die Anzahl
            // fertig geleisteter Dienstjahre errechnet.
            switch (seniorityDueDateType)
            {
                case StaffSeniorityDueDateType.BeginOfRelevantYear:
                    enddate = new DateTime(year, 1, 1);
                    break;
                case StaffSeniorityDueDateType.EndOfRelevantYear:
                    enddate = new DateTime(year, 12, 31);
                    break;
                default:
                    throw new NotSupportedException();
            }

            // Ex.: commencementOfWorkDate = 09.02.1994; date = 01.01.2016 (seniorityDueDate = STARTYEAR)
            var dateDiff = new DateDiff(commencementOfWorkDate.DateTime, enddate + TimeSpan.FromDays(1)); // add one day due to the calc. from day time to whole day
            // A start after the due date gives negative years, which are reported as zero.
            if (dateDiff.Years < 0)
                return 0;

            return dateDiff.Years;
        }

        /// <summary>
        /// Age in whole years on the given date; a date before the birth date yields zero instead
        /// of a negative age.
        /// </summary>
        public int CalculateAgeFromBirthDate(Date birthDate, Date date)
        {
            var dateDiff = new DateDiff(birthDate.DateTime, date.DateTime);
            if (dateDiff.Years < 0)
                return 0;

            return dateDiff.Years;
        }
        #endregion
    }
}
