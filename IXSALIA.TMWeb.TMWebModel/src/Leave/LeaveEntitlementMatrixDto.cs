using System;
using System.Collections.Generic;

namespace IXSALIA.TMWeb.TMWebModel.Leave
{
    /// <summary>
    /// Basic leave entitlement by age and seniority of the staff. AgeOfStaff and SenioritiesOfStaff
    /// hold ascending lower bounds; Entitlements[i][j] applies from age AgeOfStaff[i] and seniority
    /// SenioritiesOfStaff[j] on.
    /// </summary>
    public class LeaveEntitlementMatrixDto
    {
        public IList<int> AgeOfStaff { get; set; } = new List<int>();

        public IList<int> SenioritiesOfStaff { get; set; } = new List<int>();

        public IList<IList<int>> Entitlements { get; set; } = new List<IList<int>>();

        /// <summary>
        /// The entitlement of the row with the greatest age bound not above the age and the column
        /// with the greatest seniority bound not above the seniority; with bounds 0 and 26 an age
        /// of 25 reads row 0. Throws when age or seniority lies below all bounds.
        /// </summary>
        public int this[int ageOfStaff, int seniorityOfStaff]
        {
            get
            {
                int ageIndex = FindIndexOfGreatestBoundNotAbove(AgeOfStaff, ageOfStaff);
                int seniorityIndex = FindIndexOfGreatestBoundNotAbove(SenioritiesOfStaff, seniorityOfStaff);
                if (ageIndex < 0 || seniorityIndex < 0)
                {
                    throw new ArgumentOutOfRangeException(ageIndex < 0 ? nameof(ageOfStaff) : nameof(seniorityOfStaff));
                }

                return Entitlements[ageIndex][seniorityIndex];
            }
        }

        private static int FindIndexOfGreatestBoundNotAbove(IList<int> bounds, int value)
        {
            int index = -1;
            for (int i = 0; i < bounds.Count; i++)
            {
                if (bounds[i] <= value && (index < 0 || bounds[i] > bounds[index]))
                {
                    index = i;
                }
            }

            return index;
        }
    }
}
