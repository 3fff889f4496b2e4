/*
 * Holds an availability flag for persistence together with an optional exception object.
 */
using System;

namespace IXSALIA.TMWeb.TMWebModel
{
    public class PersistenceOverviewDto
    {
        public PersistenceOverviewDto() { 
        }

        public bool IsAvailable { get; set; }
        public Exception Exception { get; set; }
    }
}
