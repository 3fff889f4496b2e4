/*
 * Holds holiday appraisals as a list and converts them to a day fraction: no entries give 0, a
 * single Full or Half gives 1 or 0.5, and two or more give 1.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Holiday
{
    public class HolidayEvaluationDto : List<HolidayAppraisal>
    {
        public HolidayEvaluationDto() : base() { }

        public HolidayEvaluationDto(IEnumerable<HolidayAppraisal> holidayAppraisals) : this()
        {
            AddRange(holidayAppraisals);
        }

        public double GetAppraisalInDays()
        {
            int count = Count;
            switch (count)
            {
                case 0:
                    return 0;
                case 1:
                    var item = this.Single();

                    switch (item)
                    {
                        case HolidayAppraisal.Full:
                            return 1;
                        case HolidayAppraisal.Half:
                            return 0.5;
                        default:
                            // Any other appraisal value throws instead of guessing a fraction.
                            throw new System.NotSupportedException($"not implemented for {nameof(HolidayAppraisal)} {item}");
                    }
                default:
                    // Entries are not summed: two Half entries give 1.0, and three entries also
                    // give 1.0.
                    return 1.0;
            }
        }

        public bool IsAnyHoliday
        {
            get { return this.Any(); }
        }
    }
}
